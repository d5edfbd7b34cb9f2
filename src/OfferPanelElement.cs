/*
 * One offer slot that sells either an item for premium keys or a pack of keys for money, depending
 * on which ConfigSet ran last. ConfigSet shows the slot, resets its color tweens and fills the
 * labels. DoPurchase either spends keys from the LockManager count and raises the item's GVars
 * variable, or starts a money purchase through MoneyPrice. When keys fall short, a pack is
 * offered. After a successful purchase, BuyWithMoneyResult credits the keys and retries
 * DoPurchase.
 */
using UnityEngine;

public class OfferPanelElement : MonoBehaviour
{

    public UISprite _icon;
    public UILabel _numberLabel;
    public UILabel _priceLabel;
    public DFXSequence _buyEffect;

    private OfferElementConfig p_config;
    private KeyElementConfig p_KeyConfig;
    private LockManager p_locks;

    private TweenColor[] p_tweens;        // Stuff to reset whenever we're enabled

    void Awake()
    {
        // Inactive children are included, so tweens on hidden parts are reset too.
        p_tweens = GetComponentsInChildren<TweenColor>(true);
    }

    void Start()
    {
        p_locks = LockManager.Instance;
    }

    public void ConfigSet(OfferElementConfig i_config)
    {
        p_config = i_config;
        // Only one of the two configs is non-null at a time, and DoPurchase uses that to choose
        // the purchase path.
        p_KeyConfig = null;

        gameObject.SetActive(true);

        foreach (TweenColor tween in p_tweens)
        {
            tween.enabled = false;
            // Each tween is stopped and sampled at 0, so a slot reused after a buy effect starts
            // from its initial color.
            tween.Reset();
            tween.Sample(0.0f, false);
        }

        // Populate
        _icon.spriteName = p_config._iconName;
        _icon.MakePixelPerfect();

        _numberLabel.text = p_config._nElements.ToString() + "X";
        _priceLabel.text = p_config._priceInKeys.ToString();

        // Re-enables the collider that DoPurchase turns off during a purchase.
        GetComponentInChildren<Collider>().enabled = true;
    }

    public void ConfigSet(KeyElementConfig i_KeyConfig)
    {
        p_KeyConfig = i_KeyConfig;
        p_config = null;

        gameObject.SetActive(true);

        foreach (TweenColor tween in p_tweens)
        {
            tween.enabled = false;
            tween.Reset();
            tween.Sample(0.0f, false);
        }

        _numberLabel.text = MoneyPrice.GetNumKeys(p_KeyConfig._index) + "X";
        _priceLabel.text = MoneyPrice.Get(p_KeyConfig._index);

        GetComponentInChildren<Collider>().enabled = true;
    }


    void OnBuyClicked(GameObject i_btn)
    {
        DoPurchase();
    }

    void DoPurchase()
    {
        if (p_config != null)
        {
            // The LockManager indexer holds the key count under MoneyPrice.c_keysLockName.
            int keys = p_locks[MoneyPrice.c_keysLockName];

            // Check
            if (keys < p_config._priceInKeys)
            {
                NotEnoughPremiumCurrency(p_config._priceInKeys);
                return;
            }

            // Hide collider so users cant spam-buy
            GetComponentInChildren<Collider>().enabled = false;

            // Purchase item
            if (p_config._isBoolean)
            {
                // A boolean item sets its variable to true; a counted item adds _nElements to the
                // stored int, so 2 held plus a pack of 3 gives 5.
                GVars.Instance._manager.Set(p_config._varToUpdate, true);
            }
            else
            {
                int val = (int)GVars.Instance._manager.Get(p_config._varToUpdate);
                GVars.Instance._manager.Set(p_config._varToUpdate, val + p_config._nElements);
            }

            // Substract cost
            p_locks[MoneyPrice.c_keysLockName] -= p_config._priceInKeys;

            // With no buy effect the slot simply deactivates.
            if (_buyEffect != null)
            {
                // Effects!
                _buyEffect.Play(this.gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else if(p_KeyConfig != null)
        {
            // KeysCallback receives the result of this money purchase.
            MoneyPrice.Purchase(MoneyPrice.GetNumKeys(p_KeyConfig._index), KeysCallback);
        }
    }

    void KeysCallback(int i_keysToBuy, bool i_result)
    {
        if (i_result)
        {
            // Credits the pack size read from the config, not the count passed to the callback.
            p_locks[MoneyPrice.c_keysLockName] += MoneyPrice.GetNumKeys(p_KeyConfig._index);

            if (_buyEffect != null)
            {
                // Effects!
                _buyEffect.Play(this.gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    void NotEnoughPremiumCurrency(int i_cost)
    {
        // Abort/retry
        int amount = i_cost - p_locks[MoneyPrice.c_keysLockName];

        // Find the smallest pack we can buy
        int realPack = MoneyPrice.FindPackToBuy(amount);
        string cost = MoneyPrice.Get(realPack);
        int packKeys = MoneyPrice.GetNumKeys(realPack);

        NoKeysPopup confirmation = NoKeysPopup.Instance;

        if (confirmation != null)
        {
            // The popup receives the shortfall, the pack's key count and price, and
            // PurchasePremiumCurrencyConfirmed as its callback.
            confirmation.ConfigSet(amount, packKeys, cost, string.Empty, PurchasePremiumCurrencyConfirmed);
        }

        GuiScreenShop.Instance.NoKeysPopup();
    }

    void PurchasePremiumCurrencyConfirmed(int i_value)
    {
        MoneyPrice.Purchase(i_value, BuyWithMoneyResult);
    }

    void BuyWithMoneyResult(int i_keys, bool i_result)
    {
        if (i_result)
        {
            // The item purchase then runs again from the start and passes the key check if the
            // pack covered the shortfall.
            p_locks[MoneyPrice.c_keysLockName] += i_keys;

            // TRY AGAIN!
            DoPurchase();
        }
    }
}
