/*
 * Shows a price in the first child UILabel, either as a bare integer or as a preformatted string.
 * When Set runs before a label can be found, the value is kept and Awake applies it later.
 */
using UnityEngine;

public class GuiShopPrice : MonoBehaviour {
    
    private UILabel p_lblPrice;
    private int p_cost;
    private string p_formattedPrice;
	
    void Awake() {
        p_lblPrice = GetComponentInChildren<UILabel>();
        if(p_lblPrice) {
            // A nonempty formatted string takes precedence; an integer cost of zero or less is not
            // applied.
            if(p_formattedPrice != null && p_formattedPrice.Length > 0) {
                Set(p_formattedPrice);
            }
            else if(p_cost > 0) {
                Set(p_cost);
            }
        }
    }
    
    public void Set(int i_cost) {
        if(!p_lblPrice) {
            p_lblPrice = GetComponentInChildren<UILabel>();
        }
        
        if(p_lblPrice) {
            p_lblPrice.text = string.Empty+i_cost;
        } else {
            p_cost = i_cost;
        }
    }

    public void Set(string i_formattedPrice) {
        if(!p_lblPrice) {
            p_lblPrice = GetComponentInChildren<UILabel>();
        }
        
        if(p_lblPrice) {
            p_lblPrice.text = i_formattedPrice;
        } else {
            p_formattedPrice = i_formattedPrice;
        }
    }
}
