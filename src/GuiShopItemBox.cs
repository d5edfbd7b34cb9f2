/*
 * One shop entry. Refresh looks up its price by _priceId in GShopPriceList, shows the price and
 * caches the cost, currency and lock name. Clicking folds or unfolds a sibling side box, either by
 * sliding it with springs or by scaling it with a tween. Buy sends Keys items to a real-money
 * purchase; every other item is checked against the coin or key balance, and a shortfall opens the
 * no-coins or no-keys popup, whose callbacks re-enter the purchase. Once paid,
 * ItemPurchasedActions grants the item through locks or HudShopItemBox, plays an effect and
 * invokes any callback from Purchase. Buy relies on Refresh having run first, either from OnEnable
 * or from Purchase.
 */
using UnityEngine;
using System;

public class GuiShopItemBox : MonoBehaviour {    
    
    public string _priceId;
    public EShopItemType _specialType;
    public int _optionalIncreaseValue = 0;
    /// <summary>
    /// false slides the side box with its GuiSpringPosition; true scales it with the TweenScale.
    /// </summary>
    public bool _animType; // 0 horiz, 1 vertical
    public DFXSequence _buyEffect;

    /// <summary>
    /// p_cost, p_specialCurrency, p_lock and p_isUpgrade are filled by Refresh and read by Buy and
    /// ItemPurchasedActions.
    /// </summary>
    private int p_cost;
    private bool p_specialCurrency = false;
    private string p_lock;
    private bool p_isUpgrade;
    
    private bool p_available;
    /// <summary>
    /// This tracks whether the side box is open; Fold, Unfold and QuickFold each act only when it
    /// differs from the state they set.
    /// </summary>
    private bool p_unfolded;
    private GuiSpringPosition p_spring;
    private GuiSpringPosition p_childSpring;
    private TweenScale p_childScale;
    private UISlider p_upgradeProgress;
    private GuiShopUpgradePics p_upgradePics;
    private UISprite p_sprite;
    private int p_upgradeLevel;
    
    private Action<string> p_purchaseCallback;
    
    private LockManager p_locks;
    
    private readonly string c_coinsLockName = "coins";
    private readonly string c_continuesLockName = "shop.consumibles.continues";

    void Awake() {
        Init();
    }

    private void Init() {
        p_locks = Singleton<LockManager,SingletonPersistentPolicy>.Instance;
        
        p_available = true;

        p_spring = GetComponent<GuiSpringPosition>();
        // Every sibling other than this box overwrites the two fields, so with several siblings
        // the last one wins.
        foreach(Transform child in transform.parent) {
            if(child != transform) {
                p_childSpring = child.GetComponent<GuiSpringPosition>();
                p_childScale = child.GetComponent<TweenScale>();
            }
        }
        
        p_upgradeProgress = GetComponentInChildren<UISlider>();
        p_upgradePics = GetComponentInChildren<GuiShopUpgradePics>();
        // Init expects a child named "Pic"; its sprite name is later passed to the purchase
        // popups.
        p_sprite = transform.FindChild("Pic").GetComponent<UISprite>();
        
        // When a sibling has an InfoLinkController, the button's arrow is moved to x 0 and the
        // link is hidden and made unclickable.
        InfoLinkController link = transform.parent.GetComponentInChildren<InfoLinkController>();
        if (link != null) {
            Transform arrow = link.transform.parent.parent.FindChild ("Button");
            if (arrow != null) {
                Vector3 pos = arrow.localPosition;    
                pos.x = 0f;
                arrow.localPosition = pos;    
            }
            
            link.GetComponent<UISprite>().enabled = false;
            link.collider.enabled = false;
        }
    }
    
    void OnEnable() {
        Refresh();
    }
    
    public void PostEnable() {
        // Setting p_unfolded true forces QuickFold to run its snap-closed path whatever state the
        // box was left in.
        p_unfolded = true;
        QuickFold();
        
        GuiShopPrice price = GetComponentInChildren<GuiShopPrice>();
        if(price && !p_available) {
            NGUITools.SetActive(price.gameObject, false);
        }

        Refresh();
    }

    private ShopItemPrice CurrentPriceGet() {
        
        GShopPriceElement element = Singleton<GShopPriceList,SingletonPersistentPolicy>.Instance[_priceId];
        return element == null? null: element.PriceGet();
    }

    /// <summary>
    /// Refresh recomputes availability each time: a missing price element, a missing price or a
    /// lottery price makes the item unavailable and dims it.
    /// </summary>
    public void Refresh() {
        GShopPriceElement element = Singleton<GShopPriceList,SingletonPersistentPolicy>.Instance[_priceId];
        if(element == null) {
            p_available = false;
            Activate(false);
            return;
        }

        p_lock = element._lock;
        // Items outside the game with more than one cost tier are upgrades; the number of tiers is
        // the maximum level.
        p_isUpgrade = (!element._inGame && element._cost.Length > 1);
        if(p_isUpgrade) {
            RefreshUpgrade(element._lock, element._cost.Length);
        }

        ShopItemPrice price = CurrentPriceGet();
        if(price != null && price._currency == ECurrencyType.Lottery) {
            price = null; //discard lottery prices
        }
        if(price == null) {
            p_available = false;
            Activate(false);
        }
        else {
            GuiShopPrice guiPrice = GetComponentInChildren<GuiShopPrice>();
            if(guiPrice) {
                // InApp prices show the price's string form, while coin and key prices show the
                // bare number.
                if(price._currency == ECurrencyType.InApp) {
                    guiPrice.Set(price.ToString());
                }
                else {
                    guiPrice.Set(price._cost.ToString());
                }
            }
            p_cost = price._cost;
            // A Premium price is paid in keys (MoneyPrice.c_keysLockName) rather than coins.
            p_specialCurrency = price._currency == ECurrencyType.Premium;
        }

        if(_specialType == EShopItemType.InGame) {
            HudShopItemBox hudBox = GetComponent<HudShopItemBox>();
            if(hudBox) {
                // For in-game items, HudShopItemBox gets the computed availability and returns the
                // final value.
                p_available = hudBox.IsAvailable(p_available);
            }
        }
    }
    
    //---------------------------------------
    // INTERACTION METHODS
    //---------------------------------------
    private void OnClick() {
        if(!p_available) {
            return;
        }
        if(!p_unfolded) {
            Unfold();
        }
        else {
            Fold();
        }
    }

    private void OnDrag(Vector2 delta) {
        // Dragging the list closes every open box.
        GuiScreenShop.Instance.FoldAll();   
    }
    
    public void Unfold() {
        if(!p_unfolded) {
            // Other boxes are folded first so only one side box is open at a time.
            GuiScreenShop.Instance.FoldOthers(this);
            p_spring.enabled = true;
            // Unfolding moves this box to x -160 and places the side box at x 256.
            p_spring.target = new Vector3(-160, 0, 0);

            if(!_animType) {
                p_childSpring.target = new Vector3(256, 0, 0);
                p_childSpring.enabled = true;
                NGUITools.SetActive(p_childSpring.gameObject, true);

                GuiFadePanel fadePanel = p_childSpring.GetComponentInChildren<GuiFadePanel>();
                if(fadePanel != null) {
                    fadePanel.Fade(true, 0.2f);
                }
            }
            else {
                // The side box grows from a tenth of its size to full scale at x 256; Fold runs
                // the same tween in reverse.
                p_childScale.from = new Vector3(0.1f, 0.1f, 0.1f);
                p_childScale.to = new Vector3(1, 1, 1);
                p_childScale.transform.localPosition = new Vector3(256, 0, 0);
                p_childScale.Reset();
                p_childScale.enabled = true;
                NGUITools.SetActive(p_childSpring.gameObject, true);
            }
            p_unfolded = true;
        }
    }
    
    public void Fold() {
        if(p_unfolded) {
            p_spring.enabled = true;
            p_spring.target = new Vector3(0, 0, 0);
            
            if(!_animType) {
                p_childSpring.target = new Vector3(0, 0, 0);
                p_childSpring.enabled = true;

                GuiFadePanel fadePanel = p_childSpring.GetComponentInChildren<GuiFadePanel>();
                if(fadePanel != null) {
                    fadePanel.Fade(false, 0.2f);
                }
            }
            else {
                p_childScale.to = new Vector3(0.1f, 0.1f, 0.1f);
                p_childScale.from = new Vector3(1, 1, 1);
                p_childScale.transform.localPosition = new Vector3(256, 0, 0);
                p_childScale.Reset();
                p_childScale.enabled = true;
            }
            p_unfolded = false;
        }
    }
    
    public void QuickFold() {
        if(p_unfolded) {            
    	    // QuickFold snaps everything closed at once, with no spring motion and a zero-length
    	    // fade, and deactivates the side box.
    	    p_spring.transform.localPosition = new Vector3(0, 0, 0);

            if(!_animType) {
        	    p_childSpring.transform.localPosition = new Vector3(0, 0, 0);
    
                GuiFadePanel fadePanel = CommonUtils.GetComponentInChildren<GuiFadePanel>(p_childSpring.gameObject, true);
                if(fadePanel != null) {
                    fadePanel.Fade(false, 0.0f);
                }
            }
            else {
                p_childScale.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                p_childScale.transform.localPosition = new Vector3(256, 0, 0);
            }
    	    NGUITools.SetActive(p_childSpring.gameObject, false);

            p_unfolded = false;
        }        
    }

    /// <summary>
    /// This is the real-money result callback for Keys items. Only a result whose id matches this
    /// item's lock is logged, and a success adds _optionalIncreaseValue keys.
    /// </summary>
    public void OnRealMoneyBuy(string i_id, bool i_value) {
        Fold();
        if(i_id.Equals(p_lock)) {
            AnalyticsWrapper.DesignEvent("main:buy:" + p_lock, i_value? 1.0f: 0.0f);
            
            if(i_value) {
                p_locks[MoneyPrice.c_keysLockName] += _optionalIncreaseValue;
            }
        }
    }
    
    private bool BuyPayCheck() {
        // Returning false makes Buy stop before any balance change; the grant happens later, in
        // OnRealMoneyBuy.
        MoneyPrice.Purchase(p_lock, OnRealMoneyBuy);
        return false;
    }
    
    public bool Purchase(Action<string> i_callback) {
        if(p_locks == null) {
            // A null p_locks means Awake has not run yet (for example, while the object is
            // inactive), so Init runs here first.
            Init();
        }
        Refresh();
        if(!p_available) {
            return false;
        }

        p_purchaseCallback = i_callback;
        // Purchase returns true once Buy has been attempted, whatever Buy decides; the stored
        // callback fires only from ItemPurchasedActions.
        Buy();
        return true;
    }

    public bool Buy(bool i_confirmAlways = false) {
        //// Buy ///
        bool canBuy = false;
        int lockValue = 0;
        p_locks = Singleton<LockManager,SingletonPersistentPolicy>.Instance;
        if(_specialType == EShopItemType.Keys) {
            canBuy = BuyPayCheck();
        } else {
            //only gold check, to check coins when real money buy
            lockValue = _specialType == EShopItemType.InGame? 
                            Singleton<GVars, SingletonStandardPolicy>.Instance._coins
                            : p_locks[c_coinsLockName];
            // For Premium items the balance compared is the key count, so lockValue, which is also
            // used for the deduction below, holds keys.
            if(p_specialCurrency) {
                lockValue = p_locks[MoneyPrice.c_keysLockName];
            }
            
            // Example: with 80 coins and a cost of 100, a coin item goes to the coin-to-key
            // conversion, while a key item with too few keys opens the no-keys popup.
            if(lockValue < p_cost) {
                if(!p_specialCurrency) {
                    //notify no coins left
                    BuyWithPremiumCurrency(p_cost, i_confirmAlways);
                } else {
                    NotEnoughPremiumCurrency(p_cost);
                }
                Fold();
                canBuy = false;
            } else {
                canBuy = true;
            }
        }

        if(!canBuy) {
            return false;
        }
        
        // update locks
        if(_specialType == EShopItemType.SimpleLock) {
            // SimpleLock and DeathCoins spend the same way, storing balance minus cost.
            p_locks[p_specialCurrency? MoneyPrice.c_keysLockName: c_coinsLockName] = lockValue - p_cost;
        } else if(_specialType == EShopItemType.DeathCoins) {
            p_locks[p_specialCurrency? MoneyPrice.c_keysLockName: c_coinsLockName] = lockValue - p_cost;
        } else if(_specialType == EShopItemType.InGame) {
            HudShopItemBox hudBox = GetComponent<HudShopItemBox>();
            if(hudBox) {
                if(!p_specialCurrency) {
                    // Coins for in-game items are stored in GVars rather than LockManager, and the
                    // spend is logged to LevelStats.
                    Singleton<GVars, SingletonStandardPolicy>.Instance._manager.Set(GVars._coins_str, lockValue - p_cost);
                    Singleton<LevelStats, SingletonAutoCreatePolicy>.Instance.NewEvent("coins:spent", p_cost, true);
                }
                else {
                    p_locks[MoneyPrice.c_keysLockName] -= p_cost;
                    Singleton<LevelStats, SingletonAutoCreatePolicy>.Instance.NewEvent("keys:spent", p_cost, true);
                }
            }            
        }
        
        // true tells ItemPurchasedActions that this purchase came through the folded-out box, so
        // it may fold it.
        ItemPurchasedActions(true);
        return true;
    }

    private void BuyWithPremiumCurrency(int i_coinsCost, bool i_autoConfirm) {
        // The coin cost is converted to keys and rounded up: with a cost of 250 and a rate of 100,
        // 2.5 becomes 3 keys.
        int cost = Mathf.CeilToInt((float)i_coinsCost / Singleton<ISC,SingletonPersistentPolicy>.Instance._coinConversionRate);
        if(i_autoConfirm) {
            // When auto-confirm is set, the popup is skipped and the conversion runs at once.
            BuyWithPremiumCurrencyConfirmed(cost);
        } else {
            GuiScreenShop.Instance.NoCashPopup();

            NoCoinsPopup no_coins = Singleton<NoCoinsPopup,SingletonStandardPolicy>.Instance;
            if(no_coins != null) {
                // The popup receives the key cost and BuyWithPremiumCurrencyConfirmed as the
                // action to run on confirmation.
                no_coins.ConfigSet(cost, p_sprite == null? string.Empty: p_sprite.spriteName, BuyWithPremiumCurrencyConfirmed);
            }
        }
    }

    private void BuyWithPremiumCurrencyConfirmed(int i_cost) {
        int keys = p_locks[MoneyPrice.c_keysLockName];
        // If the player confirms but has too few keys, the flow continues to the real-money key
        // pack offer.
        if(i_cost <= keys) {
            p_locks[MoneyPrice.c_keysLockName] -= i_cost;
            if(_specialType == EShopItemType.InGame) {
                Singleton<LevelStats, SingletonAutoCreatePolicy>.Instance.NewEvent("keys:spent", i_cost, false);
            }
            ItemPurchasedActions(false);
        } else {
            NotEnoughPremiumCurrency(i_cost);
        }
    }

    // This method is called when the player attempts to buy an item but does not have enough keys. 
    // It activates the popup to exchange real money for keys, and sets the item it will grant after buying keys.
    // ------------------------------------------------------
    private void NotEnoughPremiumCurrency(int i_cost) {            

        // Calculate the number of missing keys, need to buy more to purchase the item.
        int missing_keys = i_cost - p_locks[MoneyPrice.c_keysLockName];
        
        // Select the most convenient money to keys pack (the smaller pack that suffice the missing keys).
        int converter_index = MoneyPrice.FindPackToBuy(missing_keys);
        
        // Format the real money price, to display in the popup.
        string real_money_price_str = MoneyPrice.Get(converter_index);

        // Get the actual number of keys that the player will receive.
        int pack_num_keys = MoneyPrice.GetNumKeys(converter_index);
        
        // Pass all this data to the popup.

        NoKeysPopup no_keys = Singleton<NoKeysPopup,SingletonStandardPolicy>.Instance;
        if(no_keys != null) {
            // The sprite in the popup should represent the item the player is trying to buy.
            no_keys.ConfigSet(missing_keys, pack_num_keys, real_money_price_str, p_sprite == null? string.Empty: p_sprite.spriteName, PurchasePremiumCurrencyConfirmed);
        }
        
        // The shop screen shows the no-keys popup after its contents have been configured.
        GuiScreenShop.Instance.NoKeysPopup();
    }

    // This method is called when the player confirms the exchange of real money for premium currency.
    // It starts the iap process, and adds the premium currency to his balance if the purchase is approved.
    //-------------------------------
    private void PurchasePremiumCurrencyConfirmed(int i_value) {
        // The purchased key count and the success flag come back through BuyWithMoneyResult.
        MoneyPrice.Purchase(i_value, BuyWithMoneyResult);
    }


    /// <summary>
    /// Result of the request to buy with real money to get premium currency.
    /// Update keys and try once again to buy this item.
    /// </summary>
    /// <param name="i_keys">The number of keys purchased.</param>
    /// <param name="i_result">The result of the iap request: True - Items purchased / false - Item not purchased. </param>
    private void BuyWithMoneyResult(int i_keys, bool i_result) {
        if(i_result) {
            Singleton<LockManager,SingletonPersistentPolicy>.Instance[MoneyPrice.c_keysLockName] += i_keys;
            // The full purchase is retried with the new balance; i_confirmAlways is false, so a
            // coin shortfall still shows the no-coins popup.
            Buy();
        }
    }
    
    private void ItemPurchasedActions(bool i_wasUnfolded) {
        // upgradeLevel keeps the level from before the purchase, and the deal picture is chosen by
        // it.
        int upgradeLevel = 0;
		if(_specialType == EShopItemType.SimpleLock) {
			if(!p_isUpgrade) {
                AnalyticsWrapper.DesignEvent("main:buy:" + p_lock, 1.0f);
                
                if(i_wasUnfolded) {
        			Fold();
        			// A one-off item is dimmed by OnBought after the fold spring finishes, or at
        			// once when it was not unfolded.
        			p_spring.onFinished += OnBought;
                } else {
                    OnBought(null);
                }
        			
    			// Incrementing the item's lock records ownership, and the item stays unavailable
    			// until Refresh says otherwise.
    			p_locks[p_lock]++;
    			p_available = false;
    		} else {
                // Example: buying at level 2 shows deal picture 2, stores 3 in the lock, and
                // Refresh then redraws the progress bar and price for level 3.
                upgradeLevel = p_upgradeLevel;
                p_upgradeLevel++;
                AnalyticsWrapper.DesignEvent("main:buy:" + p_lock, p_upgradeLevel);
                
    			if(i_wasUnfolded) {
        			Fold();
                }
    			p_locks[p_lock] = p_upgradeLevel;
    			
    			Refresh();
    		}
		}
		else if(_specialType == EShopItemType.DeathCoins) {
		    AnalyticsWrapper.DesignEvent("main:buy:" + c_continuesLockName, _optionalIncreaseValue);
		    // DeathCoins add _optionalIncreaseValue to the continues lock, apart from the coin
		    // spend in Buy.
		    p_locks[c_continuesLockName] += _optionalIncreaseValue;
		}
		else if(_specialType == EShopItemType.InGame) {
            HudShopItemBox hudBox = GetComponent<HudShopItemBox>();
            if(hudBox) {
                // Grant applies the in-game item and returns a PostAction that decides folding,
                // disabling and hiding the HUD shop.
                HudShopItemBox.PostAction postAction = hudBox.Grant();
                switch(postAction) {
                    case HudShopItemBox.PostAction.None:
                        break;
                    case HudShopItemBox.PostAction.Fold:
                        if(i_wasUnfolded) {
                            Fold();
                        }
                        break;
                    case HudShopItemBox.PostAction.Disable:
                        if(i_wasUnfolded) {
                            Fold();
                        }
                        p_spring.onFinished += OnBought;
                        p_available = false;
                        break;
                    case HudShopItemBox.PostAction.DisableAndHide:
                        p_available = false;
                        HUDLogic.Instance.HideShopIfOpen();
                        if(i_wasUnfolded) {
                            Fold();
                        }
                        break;
                    case HudShopItemBox.PostAction.Hide:
                        HUDLogic.Instance.HideShopIfOpen();
                        if(i_wasUnfolded) {
                            Fold();
                        }
                        break;
                }
            }
        }
        else if(_specialType == EShopItemType.Keys) {
            if(i_wasUnfolded) {
                Fold();
            }
        }

        if(_buyEffect == null) {
            GuiScreenShop shop = GuiScreenShop.Instance;
            if(shop) {
                // The shop's default effect is cached into _buyEffect, so later purchases skip
                // this lookup.
                _buyEffect = shop._defaultBuyEffect;
            }
        }

        if(_buyEffect != null) {
            GuiShopItemDealPicture dealPic = GetComponent<GuiShopItemDealPicture>();
            if(dealPic != null) {
                dealPic.Show(upgradeLevel);                
            }
            _buyEffect.Play();
        }

		if(p_purchaseCallback != null) {
			// The callback receives the price id, not the lock name.
			p_purchaseCallback(_priceId);
		}
        
        
    }

    private void RefreshUpgrade(string i_lock, int i_maxLevel) {
        p_locks = Singleton<LockManager,SingletonPersistentPolicy>.Instance;
        // The stored lock value is the current upgrade level; for example, level 2 of 4 tiers sets
        // the slider to 0.5.
        p_upgradeLevel = p_locks[i_lock];
        if(p_upgradePics) {
            p_upgradePics.Set(p_upgradeLevel);
        }
        p_upgradeProgress.sliderValue = p_upgradeLevel*1.0f/i_maxLevel;
    }

    private void Activate(bool i_state) {
        GuiShopPrice guiPrice = GetComponentInChildren<GuiShopPrice>();
        if(guiPrice) {
            NGUITools.SetActive(guiPrice.gameObject, i_state);
        }
        
        // An inactive item has its price hidden and every child sprite tinted mid-grey at 0.5.
        float lumin = i_state? 1.0f: 0.5f;
        UISprite[] pics = GetComponentsInChildren<UISprite>();
        foreach(UISprite sprite in pics) {
            sprite.color = new Color(lumin, lumin, lumin, 1.0f);    
        }
    }
    
    //---------------------------------------
    // PRIVATE METHODS
    //---------------------------------------
    private void OnBought(GuiSpringPosition i_tween) {
        if(i_tween) {
            // Unsubscribing makes each subscription dim the box only once.
            i_tween.onFinished -= OnBought;
		}

        Activate(false);
    }
    
    private void OnSideBoxTweenEnd() {
        if(!p_unfolded) {
            // If the box is still folded, the side box is deactivated.
            NGUITools.SetActive(p_childSpring.gameObject, false);
        }        
    }
    
}
