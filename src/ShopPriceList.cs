/*
 * Looks up shop prices by id. GShopPriceList lazily builds two dictionaries from its inspector
 * arrays and marks each element as regular or in-game. Its indexer prefers the in-game entry when
 * a scene after the first is loaded. GShopPriceElement.PriceGet turns an element into a
 * ShopItemPrice, picking a cost step from a lock value, and ShopItemPrice formats itself for
 * display.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GShopPriceElement
{
    public string _id;
    public bool _inGame;
    public ECurrencyType _currency;
    public int[] _cost;
    public string _lock;

    public ShopItemPrice PriceGet()
    {
        ShopItemPrice price = null;

        if (_currency == ECurrencyType.InApp)
        {
            // In-app items carry no cost; the lock string is passed as the product id.
            price = new ShopItemPrice(_currency, 0, _lock);
        }
        else if (_cost.Length > 0)
        {
            int costIndex = 0;

            if (!string.IsNullOrEmpty(_lock))
            {
                // In-game steps come from a global variable and clamp to the last cost: with _cost
                // {10, 20, 30}, a value of 5 gives 30. LockManager values are not clamped, so a 5
                // from there yields no price.
                if (_inGame)
                {
                    costIndex = (int)GVars.Instance._manager.Get(_lock);

                    if (costIndex >= _cost.Length)
                    {
                        costIndex = _cost.Length - 1;
                    }
                }
                else
                {
                    costIndex = LockManager.Instance[_lock];
                }
            }

            // An empty _cost array or an out-of-range step returns null.
            if (costIndex < _cost.Length)
            {
                price = new ShopItemPrice(_currency, _cost[costIndex]);
            }
        }

        return price;
    }
}
public class GShopPriceList : Singleton<GShopPriceList, SingletonPersistentPolicy>
{
    public GShopPriceElement[] _prices;
    public GShopPriceElement[] _inGamePrices;

    private Dictionary<string, GShopPriceElement> p_priceList;
    private Dictionary<string, GShopPriceElement> p_inGamePriceList;

    protected override void OnDoubleInstanceDetected()
    {
        Destroy(this);
    }

    private void Init()
    {
        if (p_priceList != null)
        {
            return;
        }

        p_priceList = new Dictionary<string, GShopPriceElement>();
        p_inGamePriceList = new Dictionary<string, GShopPriceElement>();

        //shop prices
        foreach (GShopPriceElement item in _prices)
        {
            item._inGame = false;
            // Duplicate ids overwrite each other, so the last entry wins.
            p_priceList[item._id] = item;
        }
        //in-game shop prices
        foreach (GShopPriceElement item in _inGamePrices)
        {
            item._inGame = true;
            p_inGamePriceList[item._id] = item;
        }
    }

    public GShopPriceElement this[string i_id]
    {
        get
        {
            // this singleton is in DontDestroyOnLoad due to it is accessed by bonuses before level loaded.
            // so this property should be also null while it's under DontDestroic.
            if (this !=  Singleton<GShopPriceList, SingletonPersistentPolicy>.Instance)
            {
                return null;
            }

            Init();
            GShopPriceElement item = null;

            // Scene index 0 uses only the regular list; later scenes try the in-game list first.
            if (Application.loadedLevel > 0)
            {
                p_inGamePriceList.TryGetValue(i_id, out item);
            }

            if (item == null)
            {
                p_priceList.TryGetValue(i_id, out item);
            }

            return item;
        }
    }
}

public class ShopItemPrice
{
    public int _cost;
    public ECurrencyType _currency;
    public string _productId;

    public ShopItemPrice(ECurrencyType i_currency, int i_cost, string i_productId = null)
    {
        _cost = i_cost;
        _currency = i_currency;
        _productId = i_productId;
    }

    public override string ToString()
    {
        // Prices that aren't in-app read as the cost, a space, then the currency enum name.
        return _currency == ECurrencyType.InApp ? MoneyPrice.Get(_productId) : _cost.ToString() + " " + _currency.ToString();
    }
}
