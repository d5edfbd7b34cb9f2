/*
 * At Start, chooses for each item either its high-res or its normal texture, by comparing the
 * screen width with _minWidhtForHighRes, and then disables itself. The listed Material objects are
 * changed directly, so every renderer sharing them is affected.
 */
using System;
using UnityEngine;

[Serializable]
public class HighResTextureItem
{
    public Material[] _mats;
    public Texture2D _normal;
    public Texture2D _highRes;
}

public class HighResTextureManager : MonoBehaviour
{
    public HighResTextureItem[] _items;
    public int _minWidhtForHighRes = 1024;

    public void Start()
    {
        // With the default 1024, a screen 1280 wide uses the high-res textures and one 800 wide
        // uses the normal ones.
        bool l_useHighRes = Screen.width >= _minWidhtForHighRes;
        int l_totalUsed = 0;

        foreach(HighResTextureItem l_item in _items)
        {
            foreach(Material l_mat in l_item._mats)
            {
                l_mat.mainTexture = l_useHighRes ? l_item._highRes : l_item._normal;
                int l_imgSize = l_mat.mainTexture.width;
                l_totalUsed += l_imgSize;
            }
        }

        enabled = false;
    }
}
