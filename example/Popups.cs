using UnityEngine;

/// <summary>
/// The popups a menu or a level holds: not enough coins, not enough keys, and the generic one.
/// </summary>
public static class Popups
{
	public static NoCoinsPopup NoCoins(GameObject i_ui, GuiNotifyTarget i_target)
	{
		GameObject l_go = Kit.Obj("NoCoinsPopup", i_ui);
		NoCoinsPopup l_popup = l_go.AddComponent<NoCoinsPopup>();
		l_popup._priceLabel = Kit.Label(l_go, "Price", "");
		l_popup._itemPic = Kit.Sprite(l_go, "Item");
		Kit.Tween<TweenScale>(l_go, 0.3f).from = new Vector3(0.1f, 0.1f, 1.0f);
		Kit.Notify(l_go, "Buy", i_target, 1);
		Kit.Notify(l_go, "Close", i_target, 0);
		return l_popup;
	}

	public static NoKeysPopup NoKeys(GameObject i_ui, GuiNotifyTarget i_target)
	{
		GameObject l_go = Kit.Obj("NoKeysPopup", i_ui);
		NoKeysPopup l_popup = l_go.AddComponent<NoKeysPopup>();
		l_popup._keysLabel = Kit.Label(l_go, "Keys", "");
		l_popup._itemPic = Kit.Sprite(l_go, "Item");
		Kit.Tween<TweenScale>(l_go, 0.3f).from = new Vector3(0.1f, 0.1f, 1.0f);
		// the option says how many keys it buys, and for how much
		NoKeysPopupElement l_option = Kit.Notify(l_go, "Buy", i_target, 1).gameObject.AddComponent<NoKeysPopupElement>();
		l_option._inAppIndex = 1;
		l_option._label = Kit.Label(l_option.gameObject, "Pack", "");
		Kit.Notify(l_go, "Close", i_target, 0);
		return l_popup;
	}

	public static GenericPopup Generic(GameObject i_ui, GuiNotifyTarget i_target)
	{
		GameObject l_go = Kit.Obj("GenericPopup", i_ui);
		GenericPopup l_popup = l_go.AddComponent<GenericPopup>();
		l_popup._label = Kit.Label(l_go, "Text", "");
		if(i_target != null)
		{
			Kit.Notify(l_go, "Close", i_target, 0);
		}
		else
		{
			// in a level nothing takes the popup's notices: its Close hides it
			Kit.Button(l_go, "Close", l_go, "Deactivate");
		}
		return l_popup;
	}
}
