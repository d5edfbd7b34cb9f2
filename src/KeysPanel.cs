/*
 * Sets up the key purchase panel each time it is enabled. It fits the background stretch to the
 * screen, fills the first three offer elements with the three key configs and hides every
 * remaining element.
 */
using UnityEngine;

public class KeysPanel : MonoBehaviour
{
    
    public UISprite _background;
    public UIStretch _backgroundStrech;
    public OfferPanelElement[] _items;

    public KeyElementConfig _keysConfig1;
    public KeyElementConfig _keysConfig2;
    public KeyElementConfig _keysConfig3;

    void OnEnable()
    {
        if (_background != null && _backgroundStrech != null)
        {
            _backgroundStrech.enabled = false;
            _background.MakePixelPerfect();
            // After MakePixelPerfect, a background narrower than the screen stretches in both
            // directions; one at least as wide stretches only vertically.
            _backgroundStrech.style = (_background.transform.localScale.x < Screen.currentResolution.width) ?
                                      UIStretch.Style.Both : UIStretch.Style.Vertical;
            _backgroundStrech.enabled = true;
        }

        LevelConfig lvlConfig = LevelConfig.Current;

        int extent = _items.Length;

        // Iterate through all items in the list deciding if we should show them or not
        int i = 0;

        // Without a current LevelConfig nothing is filled and every element is hidden; with one,
        // _items must hold at least three entries.
        if (lvlConfig != null)
        {
            _items[i++].ConfigSet(_keysConfig1);
            _items[i++].ConfigSet(_keysConfig2);
            _items[i++].ConfigSet(_keysConfig3);
        }

        for (; i < extent; ++i)
        {
            // Hide
            _items[i].gameObject.SetActive(false);
        }
    }
}
