/*
 * Sells key packs through InAppWrapper using four parallel per-pack arrays: store IDs, the IDs
 * sent to the wrapper, display prices, analytics amounts and key counts. Purchase shows a wait
 * popup, remembers one callback and subscribes OnPurchaseResult, which hides the popup, reports
 * paid results to analytics and clears the callback. Only one purchase can be pending, because
 * both Purchase overloads refuse while either callback is set. Cache or OnQuerySucceed fill the
 * price strings and save them to ObscuredPrefs, and Get falls back to the saved values until
 * prices are available.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public static class MoneyPrice {
	
	/// <summary>
	/// Each pack uses the same index in every array, so their lengths must match.
	/// </summary>
	private static string[] sp_productIDs = {"keys.pack.1", "keys.pack.2", "keys.pack.3", "keys.pack.4"};
	/// <summary>
	/// The IDs exchanged with InAppWrapper; callers and the saved prices use sp_productIDs.
	/// </summary>
	private static string[] sp_translatedProductIDs = {"30000816640801", "30000816640802", "30000816640803", "30000816640804"};
	
	private static string[] prices;
	
	/// <summary>
	/// Formatted into the display price in Cache and sent to analytics times 100, so 6 is reported
	/// as 600.
	/// </summary>
	private static int[] sp_accountPrices = {2, 6, 10, 30};
	private static int[] sp_keyNumber = {2, 8, 20, 90};
	
	private static System.Action <string, bool> sp_callback = null;
	private static System.Action <int, bool>    sp_keysCallback = null;
	
	public static readonly string c_keysLockName = "keys";
	public static readonly string c_keyPurchasePanel = "key-purchase-panel";
	
	public static bool Available { get; set; }
	public static bool Initialized { get; set; }
	
	public static string Get (int i_index) {
		// The index must lie within the pack arrays.
		return Get (sp_productIDs [i_index]);
	}
	
	public static string Get (string i_productID) {
		int i = 0;
		for (i = 0; i < sp_productIDs.Length; i ++) {
			if (i_productID == sp_productIDs [i]) {
				// Uses the live prices once available, otherwise the saved string; gives null for
				// an unknown ID or no saved price.
				if(Available) {
					return prices [i];
				} else {
					return GetSaved (i);
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Packs are ordered by key count, so the first one large enough is the smallest. Needing 9
	/// keys picks index 2 (20 keys). Needing 100 ends the loop and returns 3, a pack of 90 keys.
	/// </summary>
	public static int FindPackToBuy (int i_neededKeys) {
		int i = 0;
		for (i = 0; i < sp_productIDs.Length; i ++) {
			if(sp_keyNumber [i] >= i_neededKeys) {
				return i;
			}
		}
		return i-1;
	}
	
	public static int GetNumKeys (int i_index) {
		return sp_keyNumber [i_index];
	}
	
	public static void Init () {
		sp_callback = null;
		Initialized = true;
		// Restored purchases arrive through OnPurchaseRestored.
		InAppWrapper.Instance.Init (OnPurchaseRestored);
	}
	
	public static void Cache () {
		AllocPrices ();
		for(int i = 0, n = sp_productIDs.Length; i < n; i ++) {
			// Prices come from the localized format and sp_accountPrices, not from store data.
			prices [i] = string.Format (GLang.TextGet ("shop-currency-price"), sp_accountPrices [i]);
		}
		Available = true;
		Save ();
	}
	
	public static void Account (string i_id) {
		for(int i = 0, n = sp_productIDs.Length; i < n; i ++) {
			if(i_id.Equals (sp_productIDs [i])) {
				AnalyticsWrapper.BusinessEvent (i_id, "CNY", sp_accountPrices[i]*100);
				break;
			}
		}
	}
	
	public static void Purchase (int i_keysToBuy, System.Action <int, bool> i_callback) {
		// Ignored while another purchase is pending or when no callback is given. The callback
		// receives the pack's key count, which can differ from the request.
		if(sp_callback == null && sp_keysCallback == null && i_callback != null) {
			int i = FindPackToBuy (i_keysToBuy);
			if(i >= 0 && i < sp_productIDs.Length) {
				PopupShow ();
				sp_keysCallback = i_callback;
				InAppWrapper.Instance._onPurchaseEvent += OnPurchaseResult;
				InAppWrapper.Instance.Purchase (sp_translatedProductIDs [i]);
			}
		}
	}
	
	public static void Purchase (string i_id, System.Action <string, bool> i_callback) {
		if(sp_callback == null && sp_keysCallback == null && i_callback != null) {
			for(int i = 0, n = sp_productIDs.Length; i < n; i ++) {
				if(i_id.Equals (sp_productIDs [i])) {
					PopupShow ();
					sp_callback = i_callback;
					InAppWrapper.Instance._onPurchaseEvent += OnPurchaseResult;
					InAppWrapper.Instance.Purchase (sp_translatedProductIDs [i]);
					break;
				}
			}
		}
	}
	
	private static void OnPurchaseRestored (string i_id) {
		for(int i = 0, n = sp_productIDs.Length; i < n; i ++) {
			if(i_id.Equals (sp_translatedProductIDs [i])) {
				AnalyticsWrapper.BusinessEvent (i_id, "CNY", sp_accountPrices[i]*100);
				// Restored keys are credited and flushed immediately, with no caller callback.
				LockManager.Instance [c_keysLockName] += sp_keyNumber [i];
				LockManager.Instance.Flush ();
				break;
			}
		}
	}
	
	private static void OnPurchaseResult (string i_id, bool i_value) {
		// Unsubscribes first, so each Purchase yields at most one result.
		InAppWrapper.Instance._onPurchaseEvent -= OnPurchaseResult;
		if (sp_callback != null || sp_keysCallback != null) {
			PopupHide();
			for (int i = 0, n = sp_productIDs.Length; i < n; i ++) {
				if (i_id.Equals (sp_translatedProductIDs [i])) {
					if(i_value) {
						AnalyticsWrapper.BusinessEvent (i_id, "CNY", sp_accountPrices[i]*100);
					} 
					if (sp_callback != null) {
						sp_callback (sp_productIDs [i], i_value);
						// Clearing the callbacks lets the next Purchase go ahead.
						sp_callback = null;
					}
					if(sp_keysCallback != null) {
						sp_keysCallback (sp_keyNumber [i], i_value);
						sp_keysCallback = null;
					}
					break;
				}
			}
		}
	}
	
	private static void PopupShow () {
		GenericPopup gp = GenericPopup.Instance;
		if (gp != null) {
			gp.ConfigSet ("in-app-purchase-wait");
			gp.Activate ();
		}
		GuiLogic gui = GuiLogic.Instance;
		if(gui != null) {
			gui.GenericPopup (true);
		}
	}
	
	private static void PopupHide () {
		GenericPopup gp = GenericPopup.Instance;
		if (gp != null) {
			gp.Deactivate ();
		}
		GuiLogic gui = GuiLogic.Instance;
		if(gui != null) {
			gui.GenericPopup (false);
		}
	}
	
	private static void Save () {
		if(!Available)
			return;
		
		for(int i = 0; i < sp_productIDs.Length; i ++) {
			string id = sp_productIDs [i];
			// Writes only entries whose saved value differs.
			if (ObscuredPrefs.GetString (id, string.Empty) != prices [i])
				ObscuredPrefs.SetString (id, prices [i]);
		}
	}
	
	private static string GetSaved (int i_index) {
		string id = sp_productIDs [i_index];
		string s = ObscuredPrefs.GetString (id, string.Empty);
		// An empty saved string counts as no price.
		if(s.Length > 0) {
			return s;
		}
		return null;
	}
	
	private static void AllocPrices () {
		prices = new string [sp_productIDs.Length];
		for(int i = 0; i < prices.Length; i ++) {
			// Placeholder kept for any pack the store data does not cover.
			prices [i] = "???";
		}
	}
	
	private static void OnQuerySucceed (List <GooglePurchase> i_purchases, List <GoogleSkuInfo> i_skusInfo) {
		// We Load the default values from the product data!
		AllocPrices ();
		foreach(GoogleSkuInfo skuInfo in i_skusInfo) {
			for(int i = 0; i < prices.Length; i ++) {
				if(skuInfo.productId == sp_productIDs [i]) {
					prices [i] = skuInfo.price;
					break;
				}
			}
		}
		Available = true;
		Save ();
	}
}
