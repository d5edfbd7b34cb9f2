/*
 * Runs the popup shown when the player lacks keys: ConfigSet stores the callback and fills the
 * label and picture, Activate shows the object and replays its tween from the start, and Result
 * turns the chosen option into a key count for the callback. ConfigSet must run before Result, or
 * there is no callback to call.
 */
using System;
using UnityEngine;

/**
 * Utilidad para gestionar el popup de "no tienes llaves" que tenemos en el selector de monstruos
 */
public class NoKeysPopup : Singleton<NoKeysPopup>
{
    public UILabel _keysLabel;
    public UISprite _itemPic;

    private int p_numKeys;
    private Action<int> p_buyCallback;

    public void ConfigSet(int i_neededKeys, int i_numKeys, string i_price, string i_picName, Action<int> i_callback)
    {
        p_numKeys = i_numKeys;
        p_buyCallback = i_callback;

        if (_keysLabel != null)
            _keysLabel.text = string.Format(GLang.TextGet("purchase-keys-popup"), i_neededKeys);
        if (_itemPic != null)
            _itemPic.spriteName = i_picName;
    }

    public void Result(int i_parameter)
    {
        int numKeys = -1;

        // Only options 1 to 3 map to a key count through MoneyPrice; any other value keeps -1, so
        // nothing is bought.
        switch (i_parameter)
        {
            case 1:
            case 2:
            case 3:
                numKeys = MoneyPrice.GetNumKeys(i_parameter);
                break;
        }

        if (numKeys > 0 && p_buyCallback != null)
            p_buyCallback(numKeys);
    }

    public void Activate()
    {
        NGUITools.SetActive(gameObject, true);

        var ui = GetComponent<UITweener>();
        if (ui != null)
        {
            ui.Reset();
            ui.Play(true);
        }
    }

    public void Deactivate()
    {
    }
}
