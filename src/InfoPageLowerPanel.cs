/*
 * Shows an item's purchase state below an info page and handles clicks on it. InfoUpdate hides
 * every element, then shows the single one that applies: acquired when there is no current price,
 * an in-game availability result, or a lottery or buy offer. The collider and p_mayBeClicked are
 * turned on only on the offer path. OnClick either shows a popup, opens the lottery, or starts a
 * purchase through GuiScreenShop. On completion, ProductPurchased refreshes the panel for the same
 * product.
 */
using UnityEngine;

#region class InfoPageLowerPanel
public class InfoPageLowerPanel : MonoBehaviour {

    #region Constants
    private const float c_popupTime = 4.0f;
    
    private static readonly string c_langItemObtained		= "info-item-obtained";
	private static readonly string c_langItemUpgraded		= "info-item-upgraded";
	private static readonly string c_langItemNotAvailable	= "info-item-not-available";
	private static readonly string c_langItemNotIngame		= "info-item-main-shop-only";
    #endregion

    #region Interface
    public InfoPageElement _itemAcquired;
    public InfoPageElementBuy _itemBuy;
    public InfoPageElement _itemLottery;
    public InfoPageElement _itemOther;
    #endregion

    #region Attributes
    private bool p_mayBeClicked;
    private ShopItemPrice p_price;
    private string p_productId;
    #endregion

    #region Methods
    #region Common
    public void InfoUpdate(GShopPriceElement i_priceElem) {
        // Sanity checks
        if(i_priceElem == null) {
            // Clearing the id also makes any pending purchase callback ignore its result.
            p_productId = null;
            gameObject.SetActive(false);
            return;
        }
        p_productId = i_priceElem._id;
        // Clicking and the collider are reset here, so the early returns below leave the panel
        // unclickable.
        p_mayBeClicked = false;

        if(collider) {
            collider.enabled = false;
        }
        gameObject.SetActive(true);

        // Hide all elements
        if(_itemAcquired) {_itemAcquired.Hide();}
        if(_itemBuy) {_itemBuy.Hide();}
        if(_itemLottery) {_itemLottery.Hide();}
        if(_itemOther) {_itemOther.Hide();}

        // Decide what to show
        p_price = i_priceElem.PriceGet();
        // Already bought?
        if (p_price == null) {
            if(_itemAcquired) {
                // More than one cost tier selects the upgraded text.
                _itemAcquired.Show(i_priceElem._cost.Length > 1 ? c_langItemUpgraded : c_langItemObtained);
            }
            
        // Check it's available
        } else {
            bool upgrade = i_priceElem._cost.Length > 1;
            if(i_priceElem._inGame) {
                int available = GuiScreenShop.Instance.ItemAvailable(i_priceElem._id);
                // A result of 2 shows the obtained label and 0 shows not available; any other
                // value falls through to a plain buy, with upgrade forced off.
                if(available == 2) {
                    if(_itemAcquired) {
                        _itemAcquired.Show(c_langItemObtained);
                    }
                    return;
                        
                } else if(available == 0) {
                    if(_itemOther) {
                        _itemOther.Show(c_langItemNotAvailable);
                    }
                    return;
                        
                } else {
                    upgrade = false;
                }
            }
            
            // Still available
            // Set collider
            if(collider) {
                // Only offer paths reach this line, so only they get a live collider.
                collider.enabled = true;
            }
            
            // May be clicked -> in game and shop
            p_mayBeClicked = i_priceElem._inGame || Application.loadedLevel == 0;

            // Lottery ticket
            if(p_price._currency == ECurrencyType.Lottery) {
                if(_itemLottery) {
                    _itemLottery.Show("lottery");
                }
            
            // Shop item
            } else {
                if(_itemBuy) {
                    _itemBuy.Show(p_price, upgrade);
                }
            }
        }
    }

    public void OnClick() {
        if (!p_mayBeClicked) {
            // Popup info
            Singleton<GenericPopup>.Instance.ConfigSet(c_langItemNotIngame);
            // The popup stays up for c_popupTime, 4 seconds.
            Singleton<GenericPopup>.Instance.ShowFor(c_popupTime, true);
        } else {
            // Lottery ticket
            if (p_price._currency == ECurrencyType.Lottery) {
                // Close manual
                Singleton<InfoManual>.Instance.Hide();

                // Open lottery
                GuiLogic guiLogic = GuiLogic.Instance;
                if (guiLogic != null) {
                    // RequireReceiver makes Unity log an error when nothing handles
                    // ActivateLottery.
                    guiLogic.SendMessage("ActivateLottery", SendMessageOptions.RequireReceiver);
                }
            
            // Shop item
            } else {
                GuiScreenShop.Instance.Purchase(p_productId, ProductPurchased);
            }
        }
    }

    private void ProductPurchased(string i_id) {
        // Sanity checks
        if(p_productId == null) {
            return;
        }
        // A panel that is inactive or has been cleared skips the refresh.
        if(!gameObject.activeInHierarchy) {
            return;
        }
        
        // Is this?
        if(p_productId.Equals(i_id)) {
            // Reloading the element from the price list moves the panel into its acquired or
            // upgraded state.
            InfoUpdate(Singleton<GShopPriceList, SingletonPersistentPolicy>.Instance[i_id]);
        }
    }
    #endregion
    #endregion
}
#endregion
