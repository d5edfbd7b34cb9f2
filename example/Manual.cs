/*
 * Builds the info manual. Build puts an InfoManual under the given UI object and gives it three
 * templates, a page, a menu and a collection, each made with Kit.Prefab under an inactive holder.
 * Data fills an InfoManualData with menus, pages and a monster collection whose ids point at one
 * another: menu entries target menus or pages, and collection items name pages. Link makes a
 * tappable entry that opens an id; the pause panel and the menu template both use it.
 */
using UnityEngine;

/// <summary>
/// The info manual: its page, menu and collection prefabs, and the data the menu scene holds.
/// </summary>
public static class Manual
{
	public static InfoManual Build(GameObject i_ui)
	{
		GameObject l_go = Kit.Obj("InfoManual", i_ui);
		InfoManual l_manual = l_go.AddComponent<InfoManual>();
		l_manual._infoPagePrefab = Page();
		l_manual._infoMenuPrefab = Menu();
		l_manual._infoCollectionPrefab = Collection();
		return l_manual;
	}

	/// <summary>A main menu that leads to a menu of items and to a page; pages for items bought with
	/// coins, with keys, in a level, at the lottery, and a page with nothing to buy; a collection of
	/// three monsters.</summary>
	public static void Data(InfoManualData i_data)
	{
		// This must be one menu's _id; it is also the id the HUD's Info link opens.
		i_data._mainMenuId = "menu.main";
		// An entry's _targetId names either a menu ("menu.items") or a page ("power.death",
		// "mower.1" and so on).
		i_data._menus = new InfoMenuData[]
		{
			new InfoMenuData { _id = "menu.main", _entries = new InfoMenuEntryData[] {
				new InfoMenuEntryData { _iconName = "info-items", _textId = "info-items", _targetId = "menu.items" },
				new InfoMenuEntryData { _iconName = "power.death", _textId = "info-death", _targetId = "power.death" } } },
			new InfoMenuData { _id = "menu.items", _entries = new InfoMenuEntryData[] {
				new InfoMenuEntryData { _iconName = "mower.1", _textId = "info-mower", _targetId = "mower.1" },
				new InfoMenuEntryData { _iconName = "armor", _textId = "info-armor", _targetId = "armor" },
				new InfoMenuEntryData { _iconName = "lucky.hat", _textId = "info-hat", _targetId = "lucky.hat" } } }
		};
		// Each pair is a page id and its text id.
		string[][] l_pages = { new[] { "mower.1", "info-mower" }, new[] { "armor", "info-armor" }, new[] { "lucky.hat", "info-hat" },
			new[] { "power.death", "info-death" }, new[] { "costume.zombie", "info-zombie" }, new[] { "page.ghost", "info-ghost" } };
		// For {"armor", "info-armor"} the page has id and image "armor", title "info-armor" and
		// text "info-armor-text"; only the zombie and ghost pages use the monster atlas.
		i_data._pages = System.Array.ConvertAll(l_pages, p => new InfoPageData { _id = p[0], _titleId = p[1], _textId = p[1] + "-text", _imageName = p[0],
			_useMonsterAtlas = p[0] == "costume.zombie" || p[0] == "page.ghost" });
		// Each item's _infoPageId is one of the page ids above.
		i_data._collection = new MonsterCollectionItemData[]
		{
			new MonsterCollectionItemData { _iconBaseName = "monster-zombie", _infoPageId = "costume.zombie" },
			new MonsterCollectionItemData { _iconBaseName = "monster-ghost", _infoPageId = "page.ghost" },
			new MonsterCollectionItemData { _iconBaseName = "monster-hat", _infoPageId = "lucky.hat" }
		};
	}

	/// <summary>A link into the manual: its icon, its text, and the id it opens.</summary>
	public static InfoLinkController Link(GameObject i_parent, string i_name, string i_target)
	{
		// The link is a button with an Icon sprite and a Label whose text is the link's own name;
		// an empty target is left to be set later.
		GameObject l_go = Kit.Button(i_parent, i_name).gameObject;
		InfoLinkController l_link = l_go.AddComponent<InfoLinkController>();
		l_link._image = Kit.Sprite(l_go, "Icon");
		l_link._label = Kit.Label(l_go, "Label", i_name);
		l_link._defaultTarget = i_target;
		return l_link;
	}

	static void BackAndClose(GameObject i_go)
	{
		// Both buttons send their message to the template root itself, GoBack and Close.
		Kit.Button(i_go, "Back", i_go, "GoBack");
		Kit.Button(i_go, "Close", i_go, "Close");
	}

	static GameObject Page()
	{
		GameObject l_go = Kit.Prefab("InfoPage");
		InfoPageController l_page = l_go.AddComponent<InfoPageController>();
		l_page._image = Kit.Sprite(l_go, "Image");
		l_page._title = Kit.Label(l_go, "Title", "");
		l_page._text = Kit.Label(l_go, "Text", "");
		l_page._halo = Kit.Sprite(l_go, "Halo").gameObject;
		l_page._halo.GetComponent<UISprite>().spriteName = "halo";
		// The lower panel is a button holding four elements, one per way of getting an item; only
		// Buy gets coin and key sprites and a cost label.
		GameObject l_lower = Kit.Button(l_go, "Lower").gameObject;
		InfoPageLowerPanel l_panel = l_lower.AddComponent<InfoPageLowerPanel>();
		l_panel._itemAcquired = Element<InfoPageElement>(l_lower, "Acquired");
		l_panel._itemBuy = Element<InfoPageElementBuy>(l_lower, "Buy");
		l_panel._itemBuy._coinImage = Kit.Sprite(l_panel._itemBuy.gameObject, "Coin");
		l_panel._itemBuy._coinImage.spriteName = "coin";
		l_panel._itemBuy._keyImage = Kit.Sprite(l_panel._itemBuy.gameObject, "Key");
		l_panel._itemBuy._keyImage.spriteName = "key";
		l_panel._itemBuy._costLabel = Kit.Label(l_panel._itemBuy.gameObject, "Cost", "");
		l_panel._itemLottery = Element<InfoPageElement>(l_lower, "Lottery");
		l_panel._itemOther = Element<InfoPageElement>(l_lower, "Other");
		l_page._lowerPanel = l_panel;
		BackAndClose(l_go);
		return l_go;
	}

	static T Element<T>(GameObject i_parent, string i_name) where T : InfoPageElement
	{
		// Each element is a new child with the given component and a Label child of its own.
		T l_element = Kit.Obj(i_name, i_parent).AddComponent<T>();
		l_element._label = Kit.Label(l_element.gameObject, "Label", "");
		return l_element;
	}

	static GameObject Menu()
	{
		GameObject l_go = Kit.Prefab("InfoMenu");
		InfoMenuController l_menu = l_go.AddComponent<InfoMenuController>();
		// Four entry links and a collection link, all with empty targets.
		l_menu._entries = new InfoLinkController[] { Link(l_go, "Entry0", ""), Link(l_go, "Entry1", ""), Link(l_go, "Entry2", ""), Link(l_go, "Entry3", "") };
		l_menu._collectionLink = Link(l_go, "CollectionLink", "");
		BackAndClose(l_go);
		// The Back and Close children exist only once BackAndClose has run, so these lookups must
		// come after it.
		l_menu._backButtonCollider = l_go.transform.FindChild("Back").collider;
		l_menu._closeButtonCollider = l_go.transform.FindChild("Close").collider;
		return l_go;
	}

	static GameObject Collection()
	{
		GameObject l_go = Kit.Prefab("InfoCollection");
		InfoCollectionController l_collection = l_go.AddComponent<InfoCollectionController>();
		// Two entry slots, each a button with Icon and Frame sprites; Previous and Next send
		// PreviousPage and NextPage to the template root.
		l_collection._entries = new InfoLinkController[2];
		for(int i = 0; i < 2; ++i)
		{
			GameObject l_entry = Kit.Button(l_go, "Monster" + i).gameObject;
			InfoCollectionLinkController l_link = l_entry.AddComponent<InfoCollectionLinkController>();
			l_link._image = Kit.Sprite(l_entry, "Icon");
			l_link._frame = Kit.Sprite(l_entry, "Frame");
			l_collection._entries[i] = l_link;
		}
		l_collection._prevButton = Kit.Button(l_go, "Previous", l_go, "PreviousPage").gameObject;
		l_collection._nextButton = Kit.Button(l_go, "Next", l_go, "NextPage").gameObject;
		BackAndClose(l_go);
		return l_go;
	}
}
