/*
 * Runs in-app purchases through a native billing binding and maps each purchased product name onto
 * lock values in LockManager. Init builds a name-to-element table and starts the binding. Purchase
 * then runs a coroutine that hashes the file at Application.dataPath and fetches a text reply from
 * _checkUrl. It asks the binding to buy only when that reply matches. The binding's callback
 * arrives in CMobileCallBack, which routes to Purchased or OnPurchaseFailed, and both raise
 * _onPurchaseEvent. p_lastPurchase links a request to its callback.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Links a store product name to the locks that product sets.
/// </summary>
[Serializable]
public class InAppElement
{
    /// <summary>
    /// Every lock listed here is set to 1 when the product is reported bought and to 0 otherwise.
    /// </summary>
    public string[] _lockNames;
    public string _inAppName;
    public bool _editorValue;
    public bool _test;
}

public class InAppWrapper : Singleton<InAppWrapper, SingletonPersistentPolicy>
{
    public InAppElement[] _inApps;

    // Where the purchase check asks before a purchase.
    public string _checkUrl = @"http://203.0.113.10/mm.mm";

    /// <summary>
    /// Raised with the product id and whether it was bought. It is also raised with false when a
    /// purchase cannot start or fails.
    /// </summary>
    public event Action<string, bool> _onPurchaseEvent;

    private bool p_initialized;

    private Dictionary<string, InAppElement> p_table;

    private Dictionary<string, string> p_prices;

    /// <summary>
    /// Checked by Purchase. It is set true in InitPurchases and set true again at the end of each
    /// PerformPurchase.
    /// </summary>
    private bool p_canPurchase;

    /// <summary>
    /// Product awaiting a native callback. CMobileCallBack compares it to the returned paycode.
    /// </summary>
    private string p_lastPurchase;

    private Action<string> p_purchaseRestoredCallback;

    /// <summary>
    /// Runs only once; later calls return at the flag. If _inApps is null, the table stays empty
    /// and the binding is never started. p_canPurchase then stays false, so every Purchase reports
    /// failure.
    /// </summary>
    public void Init(Action<string> i_purchaseRestoredCallback = null)
    {
        if (!p_initialized)
        {
            p_initialized = true;
            p_canPurchase = false;

            p_table = new Dictionary<string, InAppElement>();
            if (_inApps != null)
            {
                foreach (InAppElement element in _inApps)
                {
                    // When two elements share an _inAppName, the first one wins.
                    if (!p_table.ContainsKey(element._inAppName))
                    {
                        p_table.Add(element._inAppName, element);
                    }
                }

                p_purchaseRestoredCallback = i_purchaseRestoredCallback;
                InitPurchases();

                CheckPurchases();
            }
        }
    }

    /// <summary>
    /// Returns null for an unknown id, or while no prices are loaded.
    /// </summary>
    public string GetPrice(string i_id)
    {
        if (p_prices != null && p_prices.ContainsKey(i_id))
        {
            return p_prices[i_id];
        }

        return null;
    }

    /// <summary>
    /// When purchases are not possible, the request fails at once through _onPurchaseEvent and no
    /// coroutine is started.
    /// </summary>
    public void Purchase(string i_appName)
    {
        if (p_canPurchase)
        {
            p_lastPurchase = i_appName;

p_lastPurchase = string.Empty;

            StartCoroutine(PerformPurchase(i_appName));
        }
        else if(_onPurchaseEvent != null)
        {
            _onPurchaseEvent(i_appName, false);
        }
    }

    public void Restore()
    {
    }

    /// <summary>
    /// Subscribes to the native callback only while this object is the singleton instance.
    /// OnSingletonInstanceDestroyed removes the subscription.
    /// </summary>
    protected override void OnSetAsSingletonInstance()
    {
        UnisocialNativeBinding.instance.OnCallBack += CMobileCallBack;
    }

    protected override void OnSingletonInstanceDestroyed()
    {
        UnisocialNativeBinding.instance.OnCallBack -= CMobileCallBack;
    }

    /// <summary>
    /// A second copy removes only this component, not its GameObject.
    /// </summary>
    protected override void OnDoubleInstanceDetected()
    {
        Destroy(this);
    }

    /// <summary>
    /// Sets every lock of a known product to 1 or 0. An unknown id touches no lock but still raises
    /// the event.
    /// </summary>
    protected virtual void Purchased(string i_id, bool i_purchased)
    {
        if (p_table.ContainsKey(i_id))
        {
            InAppElement element = p_table[i_id];
            foreach (string lockName in element._lockNames)
            {
                Singleton<LockManager, SingletonPersistentPolicy>.Instance[lockName] = (i_purchased ? 1 : 0);
            }
        }

        if (_onPurchaseEvent != null)
        {
            _onPurchaseEvent(i_id, i_purchased);
        }
    }

    private void InitPurchases()
    {
        p_canPurchase = true;
        UnisocialNativeBinding.instance.Init("YOUR_APP_ID", "YOUR_APP_KEY");
    }

    private void CheckPurchases()
    {
        var cout = p_table.Keys.Count;
        var allKeys = new String[cout];
        p_table.Keys.CopyTo(allKeys, 0);
    }

    private void OnPurchaseFailed(string i_error)
    {
        Debug.Log(i_error);
        if (_onPurchaseEvent != null)
        {
            _onPurchaseEvent(p_lastPurchase, false);
        }
    }

    /// <summary>
    /// If reading the file fails, the error is logged and md5 stays empty, and the request to
    /// _checkUrl is still sent.
    /// </summary>
    private IEnumerator PerformPurchase(string i_itemId)
    {
        bool pass = true;

        string md5 = string.Empty;
        var filePath = Application.dataPath;
        try
        {
            Debug.Log("Checking " + filePath);

            var stream = File.OpenRead(filePath);
            md5 = CommonUtils.Md5Sum(stream);
            Debug.Log(md5);

            stream.Close();
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

        WWW www = new WWW(_checkUrl);
        yield return www;
        // Purchase is allowed only when the request returned no error and the reply text equals
        // either the fixed token or the computed hash. Any network error leaves it false.
        p_canPurchase = false;
        if (string.IsNullOrEmpty(www.error))
        {
            string s = www.text;
            Debug.Log("Returned: " + s);
            p_canPurchase = s.Equals("AJANDEMOR") == pass || s.Equals(md5) == pass;
        }

        if (p_canPurchase)
        {
            p_lastPurchase = i_itemId;
            UnisocialNativeBinding.instance.purchase(p_lastPurchase);
        }
        else if (_onPurchaseEvent != null)
        {
            _onPurchaseEvent(i_itemId, false);
        }

        // Re-opened after each attempt, whatever the outcome, so the next Purchase can start a new
        // check.
        p_canPurchase = true;
    }

    /// <summary>
    /// The log string is built from the response fields and is used only when the response reports
    /// failure.
    /// </summary>
    private void CMobileCallBack(MMResponse response)
    {
        string log = string.Format("isSuccess={0},\nPaycode={1},\nTradeID={2},\nOrderID={3},\ncode={4}\n",
            response.IsSuccess, response.Paycode, response.TradeID, response.OrderID, response.Code);

        if (response.IsSuccess)
        {
            // A success counts as a purchase only when its paycode equals the requested product.
            // Otherwise Purchased reports false, which sets that product's locks to 0.
            Purchased(p_lastPurchase, p_lastPurchase.Equals(response.Paycode));
        }
        else
        {
            OnPurchaseFailed(log);
        }
    }
	
}
