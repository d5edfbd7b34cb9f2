/*
 * Holds the info manual's menus, pages and monster collection as serialized data in a persistent
 * singleton. PageGet and MenuGet build id lookup dictionaries on first use and return null for an
 * unknown id.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoManualData : Singleton<InfoManualData, SingletonPersistentPolicy>
{
    public string _mainMenuId;
    public InfoMenuData[] _menus;
    public InfoPageData[] _pages;
    public MonsterCollectionItemData[] _collection;

    Dictionary<string, InfoPageData> p_pages;
    Dictionary<string, InfoMenuData> p_menus;

    protected override void OnDoubleInstanceDetected()
    {
        // A second instance removes only this component, not its game object.
        Destroy(this);
    }

    void Init()
    {
        // p_pages doubles as the built flag, so changes to _pages or _menus made after the first
        // lookup are never seen.
        if (p_pages != null)
        {
            return;
        }

        p_pages = new Dictionary<string, InfoPageData>();
        foreach (InfoPageData page in _pages)
        {
            // Assigning by index lets a later entry with a duplicate id replace the earlier one
            // instead of throwing.
            p_pages[page._id] = page;
        }

        p_menus = new Dictionary<string, InfoMenuData>();
        foreach(InfoMenuData menu in _menus)
        {
            p_menus[menu._id] = menu;
        }
    }

    public InfoPageData PageGet(string i_id)
    {
        Init();

        InfoPageData result = null;
        p_pages.TryGetValue(i_id, out result);

        return result;
    }

    public InfoMenuData MenuGet(string i_id)
    {
        Init();

        InfoMenuData result = null;
        p_menus.TryGetValue(i_id, out result);

        return result;
    }
}

[System.Serializable]
public class InfoMenuData
{
    public string _id;
    public InfoMenuEntryData[] _entries;
}

[System.Serializable]
public class InfoMenuEntryData
{
    public string _iconName;
    public string _textId;
    public string _targetId;
}

[System.Serializable]
public class InfoPageData
{
    public string _id;
    public string _titleId;
    public string _textId;
    public string _imageName;
    public bool _useMonsterAtlas;
}

[System.Serializable]
public class MonsterCollectionItemData
{
    public string _iconBaseName;
    public string _infoPageId;
}
