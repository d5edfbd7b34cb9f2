/*
 * Builds a world's HUD under three UI roots made in a fixed order: the shop, the popups and the
 * HUD, which holds HUDLogic. The HUD root gets the value labels, the time, pause, game-over,
 * success, popup, power-up and combos panels, the gas bar, the buy buttons, the mini shop and two
 * compasses, and each is stored in the HUDLogic or helper field that uses it. The popups'
 * GuiNotify components are swapped for HudNotify ones, then the shop and the manual are built. The
 * roots stay inactive, since Kit.Root makes them so, until the caller ends its builder with
 * Kit.Wake; the HUDLogic is returned for the caller to wire in.
 */
using UnityEngine;

/// <summary>
/// A world's HUD: HUDLogic with its panels, buttons and labels, the continue panel, the in-game
/// shop, popups and manual.
/// </summary>
public static class Hud
{
	public static HUDLogic Build()
	{
		// The shop and the popups wake before the HUD, which hides them in its own Awake.
		GameObject l_shopRoot = Kit.UiRoot("HUDShop");
		GameObject l_popups = Kit.UiRoot("HUDPopups");
		GameObject l_ui = Kit.UiRoot("HUD");
		HUDLogic l_hud = l_ui.AddComponent<HUDLogic>();
		// The HUD root is the target of the buy and shop buttons' messages, so HUDLogic receives
		// them by function name.
		GameObject l_hudObj = l_ui;

		// Each value label gets a disabled 0.2 s scale tween that grows it to 1.2 times its size.
		l_hud._labelHealth = Tweened(Kit.Label(l_ui, "Health", ""));
		l_hud._labelFuel = Tweened(Kit.Label(l_ui, "Fuel", ""));
		l_hud._labelKeys = Tweened(Kit.Label(l_ui, "Keys", ""));
		l_hud._labelBadGrass = Tweened(Kit.Label(l_ui, "BadGrass", ""));
		l_hud._spriteBadGrass = Kit.Sprite(l_ui, "BadGrassIcon");
		UILabel l_coins = Kit.Label(l_ui, "Coins", "");
		// The coins label is not given to HUDLogic; GuiLockValueLabel with lock name "coins" is
		// set on it instead.
		l_coins.gameObject.AddComponent<GuiLockValueLabel>()._lockName = "coins";

		l_hud._pTime = Panel(l_ui, "Time");
		Kit.Label(l_hud._pTime.gameObject, "Clock", "");
		Kit.Tween<TweenScale>(l_hud._pTime.gameObject, 0.2f);

		l_hud._btnPause = Kit.Button(l_ui, "Pause");
		l_hud._pPause = Panel(l_ui, "PausePanel");
		l_hud._btnPauseContinue = Kit.Button(l_hud._pPause.gameObject, "Continue");
		l_hud._btnPauseRetry = Kit.Button(l_hud._pPause.gameObject, "Retry");
		l_hud._btnPauseExit = Kit.Button(l_hud._pPause.gameObject, "Exit");
		// The Info link opens "menu.main", the id Manual.Data sets as the main menu.
		Manual.Link(l_hud._pPause.gameObject, "Info", "menu.main");

		l_hud._pGameOver = Panel(l_ui, "GameOver");
		l_hud._btnOverRetry = Kit.Button(l_hud._pGameOver.gameObject, "Retry");
		l_hud._btnOverExit = Kit.Button(l_hud._pGameOver.gameObject, "Exit");
		// The continue part sits inside the game-over panel: its button and count label go to
		// HUDLogic, while HudContinuePanel switches between the offer view and the no-continues
		// view.
		GameObject l_continue = Kit.Obj("ContinuePanel", l_hud._pGameOver.gameObject);
		l_hud._btnOverCoin = Kit.Button(l_continue, "Continue");
		l_hud._labelGameOverCoin = Kit.Label(l_continue, "Continues", "");
		HudContinuePanel l_continuePanel = l_continue.AddComponent<HudContinuePanel>();
		l_continuePanel._normalView = Kit.Label(l_continue, "Offer", "Continue?").gameObject;
		l_continuePanel._noCoinsView = Kit.Label(l_continue, "NoContinues", "No continues left").gameObject;

		l_hud._pSuccess = Panel(l_ui, "Success");
		l_hud._btnSuccessNext = Kit.Button(l_hud._pSuccess.gameObject, "Next");
		l_hud._btnSuccessRetry = Kit.Button(l_hud._pSuccess.gameObject, "Retry");
		l_hud._btnSuccessExit = Kit.Button(l_hud._pSuccess.gameObject, "Exit");
		// The success panel's trophy, "New!" and coin labels all go to HudLevelComplete, which
		// sits on the panel itself.
		HudLevelComplete l_complete = l_hud._pSuccess.gameObject.AddComponent<HudLevelComplete>();
		l_complete._grassTrophy = Kit.Label(l_hud._pSuccess.gameObject, "GrassTrophy", "Level complete").gameObject;
		l_complete._timeTrophy = Kit.Label(l_hud._pSuccess.gameObject, "TimeTrophy", "Time trophy").gameObject;
		l_complete._killsTrophy = Kit.Label(l_hud._pSuccess.gameObject, "KillsTrophy", "Kills trophy").gameObject;
		l_complete._newGrass = Kit.Label(l_hud._pSuccess.gameObject, "NewGrass", "New!").gameObject;
		l_complete._newTime = Kit.Label(l_hud._pSuccess.gameObject, "NewTime", "New!").gameObject;
		l_complete._newKills = Kit.Label(l_hud._pSuccess.gameObject, "NewKills", "New!").gameObject;
		l_complete._grassCoins = Kit.Label(l_hud._pSuccess.gameObject, "GrassCoins", "");
		l_complete._timeCoins = Kit.Label(l_hud._pSuccess.gameObject, "TimeCoins", "");
		l_complete._killsCoins = Kit.Label(l_hud._pSuccess.gameObject, "KillsCoins", "");
		l_complete._coins = Kit.Label(l_hud._pSuccess.gameObject, "LevelCoins", "");
		l_complete._time = Kit.Label(l_hud._pSuccess.gameObject, "LevelTime", "");
		l_complete._initialCoins = Kit.Label(l_hud._pSuccess.gameObject, "CoinsBefore", "");
		l_complete._initialKeys = Kit.Label(l_hud._pSuccess.gameObject, "KeysBefore", "");

		l_hud._pPopup = Panel(l_ui, "Popup");
		Kit.Label(l_hud._pPopup.gameObject, "Text", "");
		l_hud._pPowerUp = Panel(l_ui, "PowerUp");
		UITexture l_card = Kit.Add<UITexture>(l_hud._pPowerUp.gameObject, "Card");
		// The power-up card gets its own material; its progress has six card textures and five
		// bitten frames.
		l_card.material = new Material();
		PowerupProgress l_progress = l_card.gameObject.AddComponent<PowerupProgress>();
		l_progress._cards = new Texture2D[] { Kit.Texture(), Kit.Texture(), Kit.Texture(), Kit.Texture(), Kit.Texture(), Kit.Texture() };
		l_progress._bitedFrames = new Texture2D[] { Kit.Texture(), Kit.Texture(), Kit.Texture(), Kit.Texture(), Kit.Texture() };
		l_hud._pCombos = Panel(l_ui, "Combos");

		GameObject l_gas = Kit.Obj("GasBar", l_ui);
		// The gas bar gets an audio source and two sliders, the gauge and the progress.
		GasBar l_gasBar = l_gas.AddComponent<GasBar>();
		l_gas.AddComponent<AudioSource>();
		l_gasBar._gasSlider = Kit.Add<UISlider>(l_gas, "Gauge");
		l_gasBar._progressSlider = Kit.Add<UISlider>(l_gas, "Progress");

		l_hud._fuelButton = Kit.Button(l_ui, "BuyFuel", l_hudObj, "OnBuyFuelClick").gameObject;
		// The two mower buttons under the gas bar notify the HUD with the Gas type, told apart by
		// parameters 0 and 1.
		Notify(l_gas, "Mower1", HudNotify.EHudType.Gas, 0);
		Notify(l_gas, "Mower2", HudNotify.EHudType.Gas, 1);
		l_hud._potionButton = Kit.Button(l_ui, "BuyPotion", l_hudObj, "OnBuyPotionClick").gameObject;
		Kit.Button(l_ui, "ShopButton", l_hudObj, "OnShopClick");
		// The buy buttons are listed here and handed to the mini shop, so both see the same two
		// objects.
		l_hud._buttonEnabledControlledObjects = new GameObject[] { l_hud._fuelButton, l_hud._potionButton };
		// the mini shop counts the fuel tanks and potions held, and offers a potion when none is left
		GameObject l_mini = Kit.Obj("MiniShop", l_ui);
		HudMiniShop l_miniShop = l_mini.AddComponent<HudMiniShop>();
		l_miniShop._fuelButton = l_hud._fuelButton;
		l_miniShop._potionButton = l_hud._potionButton;
		l_miniShop._fuelValueLabel = Kit.Label(l_mini, "Tanks", "");
		l_miniShop._potionValueLabel = Kit.Label(l_mini, "Potions", "");
		l_miniShop._potionBuyObject = Kit.Label(l_mini, "NoPotion", "Buy a potion").gameObject;

		// once bought, the compasses point the way to the nearest grass and power-up
		Compass(l_ui, "GrassCompass").AddComponent<GrassCompass>();
		Compass(l_ui, "PowerUpCompass").AddComponent<PowerUpCompass>();

		// The popups are built with no target; the loop, which also visits inactive children, puts
		// a HudNotify with the same parameter in place of each GuiNotify. A popup under
		// "NoCoinsPopup" gets NoCashPopup and any other gets NoKeysPopup; DestroyImmediate removes
		// the old component at once, so only the HudNotify remains at wake.
		l_hud._noCoinsPopup = Popups.NoCoins(l_popups, null);
		l_hud._noKeysPopup = Popups.NoKeys(l_popups, null);
		foreach(GuiNotify l_notify in l_popups.GetComponentsInChildren<GuiNotify>(true))
		{
			HudNotify l_hn = l_notify.gameObject.AddComponent<HudNotify>();
			l_hn._type = l_notify.transform.parent.name == "NoCoinsPopup" ? HudNotify.EHudType.NoCashPopup : HudNotify.EHudType.NoKeysPopup;
			l_hn._parameter = l_notify._parameter;
			Object.DestroyImmediate(l_notify);
		}
		// The generic popup is built after the loop, so its components are not swapped.
		Popups.Generic(l_popups, null);

		// The shop goes under its own root and gets the HUDLogic; the manual goes under the HUD
		// root.
		ShopUi.Build(l_shopRoot, null, l_hud);
		Manual.Build(l_ui);
		return l_hud;
	}

	/// <summary>A compass on the edge of the view, with its arrow.</summary>
	static GameObject Compass(GameObject i_ui, string i_name)
	{
		// The dial sprite carries the GUICompass, set 5 units from the camera, with a viewport
		// from 0.1 to 0.9 on both axes; its arrow is a child sprite.
		UISprite l_dial = Kit.Sprite(i_ui, i_name);
		l_dial.spriteName = "compass";
		GUICompass l_compass = l_dial.gameObject.AddComponent<GUICompass>();
		l_compass._distanceFromCamera = 5.0f;
		l_compass._viewportRect = new Rect(0.1f, 0.1f, 0.8f, 0.8f);
		UISprite l_arrow = Kit.Sprite(l_dial.gameObject, "Arrow");
		l_arrow.spriteName = "arrow";
		l_compass._arrow = l_arrow.transform;
		return l_dial.gameObject;
	}

	static UILabel Tweened(UILabel i_label)
	{
		Kit.Tween<TweenScale>(i_label.gameObject, 0.2f).to = new Vector3(1.2f, 1.2f, 1.0f);
		return i_label;
	}

	static UIPanel Panel(GameObject i_parent, string i_name)
	{
		UIPanel l_panel = Kit.Add<UIPanel>(i_parent, i_name);
		// Each panel gets a disabled 0.3 s scale tween starting from a tenth of its size.
		Kit.Tween<TweenScale>(l_panel.gameObject, 0.3f).from = new Vector3(0.1f, 0.1f, 1.0f);
		return l_panel;
	}

	static HudNotify Notify(GameObject i_parent, string i_name, HudNotify.EHudType i_type, int i_parameter)
	{
		// As Kit.Notify does, but with a HudNotify of the given type and parameter on a new
		// button.
		HudNotify l_notify = Kit.Button(i_parent, i_name).gameObject.AddComponent<HudNotify>();
		l_notify._type = i_type;
		l_notify._parameter = i_parameter;
		return l_notify;
	}
}
