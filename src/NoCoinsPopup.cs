using System;
using UnityEngine;

/**
 * Utilidad para gestionar el popup de "no tienes suficientes monedas" que tenemos en el selector de monstruos
 */
public class NoCoinsPopup : Singleton<NoCoinsPopup>
{
    public UILabel _priceLabel;
    public UISprite _itemPic;

    private int p_price;
    private Action<int> p_buyCallback;

    /// <summary>
    /// Keeps price and callback for Result. A missing label or sprite is skipped.
    /// </summary>
    public void ConfigSet(int i_price, string i_picName, Action<int> i_callback)
    {
        p_price = i_price;
        p_buyCallback = i_callback;

        if (_priceLabel != null)
            _priceLabel.text = i_price.ToString();
        if (_itemPic != null)
            _itemPic.spriteName = i_picName;
    }

    /// <summary>
    /// Only option 1 buys, and the callback receives the price given to ConfigSet. Other values do
    /// nothing.
    /// </summary>
    public void Result(int i_parameter)
    {
        // si ha elegido comprar con el osito...
        if (i_parameter == 1)
        {
            if (p_buyCallback != null)
                p_buyCallback(p_price);
        }
    }

    public void Activate()
    {
        NGUITools.SetActive(gameObject, true);

        // Resetting first makes the opening tween play from its start on every activation.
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
