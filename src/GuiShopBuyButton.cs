/*
 * On click, it finds the GuiShopItemBox under this button's grandparent and calls its Buy.
 */
using UnityEngine;

public class GuiShopBuyButton : MonoBehaviour {
    
    private void OnClick() {
        GuiShopItemBox item = transform.parent.parent.GetComponentInChildren<GuiShopItemBox>();
        if(item) {
            if(!item.Buy() ) {
            }
        }
    }
}
