/*
 * Shows a price: the coin icon for Standard currency, the key icon for Premium, and neither for
 * other currencies. The cost label shows MoneyPrice's string for InApp products and the numeric
 * cost otherwise, then the base element shows "upgrade" or "buy".
 */
using UnityEngine;

#region class InfoPageElementBuy
public class InfoPageElementBuy : InfoPageElement {

    #region Interface
    public UISprite _coinImage;
    public UISprite _keyImage;
    public UILabel _costLabel;
    #endregion

    #region common
    public void Show(ShopItemPrice i_price, bool i_upgrade) {
        // Coin/Key
        if(_coinImage) {
            _coinImage.enabled = i_price._currency == ECurrencyType.Standard;
        }
        if(_keyImage) {
            _keyImage.enabled = i_price._currency == ECurrencyType.Premium;
        }

        // Cost
        if(_costLabel) {
            _costLabel.text = i_price._currency == ECurrencyType.InApp ? MoneyPrice.Get(i_price._productId) : i_price._cost.ToString();
        }

        // Buy/Upgrade
        Show(i_upgrade ? "upgrade" : "buy");
    }
    #endregion
}
#endregion
