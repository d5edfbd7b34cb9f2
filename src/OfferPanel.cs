/*
 * Fills the in-game offer panel each time it is enabled. Potion, fuel and grass compass offers go
 * in that order, each only if the current level's flags allow it, and unused elements are hidden.
 */
using UnityEngine;

public class OfferPanel : MonoBehaviour
{

    public UISprite _background;
    public UIStretch _backgroundStrech;
    public OfferPanelElement[] _items;

    public OfferElementConfig _potionConfig;
    public OfferElementConfig _fuelConfig;
    public OfferElementConfig _compassConfig;

    void OnEnable()
    {
        if (_background != null && _backgroundStrech != null)
        {
            _backgroundStrech.enabled = false;
            _background.MakePixelPerfect();
            _backgroundStrech.style = (_background.transform.localScale.x < Screen.currentResolution.width) ?
                                      UIStretch.Style.Both : UIStretch.Style.Vertical;
            _backgroundStrech.enabled = true;
        }

        LevelConfig lvlConfig = LevelConfig.Current;

        int extent = _items.Length;

        // Iterate through all items in the list deciding if we should show them or not
        int i = 0;

        // Offers pack to the front: with fuel and compass allowed but not potion, fuel takes slot
        // 0 and compass slot 1, and the i < extent checks stop at the end of the array.
        if (lvlConfig != null)
        {
            if (lvlConfig._levelFlags._activeFlags.Contains("shop.potion.life") && i < extent)
            {
                _items[i++].ConfigSet(_potionConfig);
            }

            if (lvlConfig._levelFlags._activeFlags.Contains("shop.fuel") && i < extent)
            {
                _items[i++].ConfigSet(_fuelConfig);
            }

            if (lvlConfig._levelFlags._activeFlags.Contains("shop.compass.grass") && 
                !GVars.Instance._grassCompass && i < extent)
            {
                // Special check: if we already have the compass, don't show this
                _items[i++].ConfigSet(_compassConfig);
            }
        }

        // Leftover slots are hidden, or every slot when there is no LevelConfig.
        for (; i < extent; ++i)
        {
            // Hide
            _items[i].gameObject.SetActive(false);
        }
    }
}
