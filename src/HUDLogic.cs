/*
 * Runs the in-level HUD as a per-scene singleton that wires NGUI buttons to the game-over, pause,
 * success and shop panels and mirrors fuel, health, bad grass, time and key counts into labels
 * with a short scale pulse. Each panel has a shown flag and a blocked flag. The blocked flag is
 * raised when a show or hide tween starts and cleared in that tween's finish callback, so clicks
 * are ignored while a panel animates. Awake registers the singleton, caches components and
 * subscribes to the key lock. Start then subscribes to the GVars manager using the GVars reference
 * that PostAwake cached. Pausing goes through Logic.SetPause with two sources: HUD for the shop
 * and keys popup, GamePause for the pause panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HUDLogic : HudNotifyTarget
{
	#region Editor variables
	[SerializeField] public UIPanel _pPopup;
	[SerializeField] public UIPanel _pGameOver;
	[SerializeField] public UIButton _btnOverCoin;
	[SerializeField] public UIButton _btnOverRetry;
	[SerializeField] public UIButton _btnOverExit;
	[SerializeField] public UIPanel _pPause;
	[SerializeField] public UIButton _btnPause;
	[SerializeField] public UIButton _btnPauseContinue;
	[SerializeField] public UIButton _btnPauseRetry;
	[SerializeField] public UIButton _btnPauseExit;
	[SerializeField] public UIPanel _pSuccess;
	[SerializeField] public UIButton _btnSuccessNext;
	[SerializeField] public UIButton _btnSuccessRetry;
	[SerializeField] public UIButton _btnSuccessExit;
	/// <summary>
	/// Objects switched on and off together by ButtonsEnableSet.
	/// </summary>
	[SerializeField] public GameObject[] _buttonEnabledControlledObjects;
	[SerializeField] public NoCoinsPopup _noCoinsPopup;
	[SerializeField] public NoKeysPopup _noKeysPopup;
	[SerializeField] public GameObject _fuelButton;
	/// <summary>
	/// Seconds the fuel button stays greyed and unclickable after a purchase; waited out by
	/// Co_ButtonDisableTemporarily.
	/// </summary>
	[SerializeField] public float _fuelDisableTime;
	[SerializeField] public DFXSequence _fuelPurchaseEffect;
	[SerializeField] public GameObject _potionButton;
	[SerializeField] public float _potionDisableTime;
	[SerializeField] public UILabel _labelHealth;
	[SerializeField] public UILabel _labelFuel;
	[SerializeField] public UILabel _labelKeys;
	[SerializeField] public UILabel _labelBadGrass;
	[SerializeField] public UISprite _spriteBadGrass;
	[SerializeField] public UIPanel _pPowerUp;
	[SerializeField] public UILabel _labelGameOverCoin;
	[SerializeField] public UIPanel _pCombos;
	[SerializeField] public UIPanel _pTime;
	[SerializeField] public AudioClip _timeLowAlert;
	[SerializeField] public AudioClip _timeLowRepeatAlert;
	/// <summary>
	/// Optional; both tutorial methods check it for null.
	/// </summary>
	[SerializeField] public HudFullScreenJoystickTutorial _fullScreenTutorial; 
	#endregion


	#region Private variables
	private LawnMowerController p_lawnMowerController;
	
	private GlobalsManager p_varMngr;
	private GVars p_vars;
	/// <summary>
	/// Last fuel value seen, seeded in PostAwake; OnFuelChange compares against it to decide
	/// whether to play the pickup sound.
	/// </summary>
	private int p_fuel;
	private int p_keys;
	private int p_health;
	private int p_badGrass;
	/// <summary>
	/// While one of these flags is true, a new value still updates its label but does not restart
	/// the scale pulse; the matching Co_*TweenDisable coroutine clears it.
	/// </summary>
	private bool p_keysTweening;
	private bool p_fuelTweening;
	private bool p_badGrassTweening;
	private bool p_healthTweening;
	
	private UILabel p_popupText;

	private bool p_buttonsEnabled;
	
	/// <summary>
	/// While true, shop and pause clicks are ignored.
	/// </summary>
	private bool p_blockingTipRunning;

	private bool p_isGameOverShown;
	private bool p_isPauseShown;
	private bool p_isSuccessShown;
	private bool p_isShopShown;

	/// <summary>
	/// True from the moment a panel starts its show or hide tween until its tween callback runs;
	/// retry, next, exit and continue clicks are refused meanwhile.
	/// </summary>
	private bool p_isGameOverBlocked;
	private bool p_isPauseBlocked;
	private bool p_isSuccessBlocked;
	private bool p_isShopBlocked;
	
	/// <summary>
	/// Whether the time tweens are blinking, so SetTimeRunningLow can tell a first alert from a
	/// repeat.
	/// </summary>
	private bool p_isTimeLow;

	private UITweener p_pGameOverTween;
	private UITweener p_pPauseTween;
	private UITweener p_pSuccessTween;

	private UITweener p_lblMowerTween;
	private UITweener p_lblFuelTween;
	private UITweener p_lblKeysTween;
	private UITweener p_lblBadGrassTween;
	private UITweener p_lblHealthTween;

	private GasBar p_gasBar;
	private PowerupProgress p_powerupProgress;

	private UILabel p_labelTime;
	private UITweener[] p_timeTweens;
	private float p_coinUseCounter;
	private int p_coinUseSecond;

	#endregion
	
	/// <summary>
	/// Stored by ShowGameOver and read again in OnGameOverTween once the tween has finished.
	/// </summary>
	private bool p_continueAllowed;
	
	#region Public Method

	public bool _ButtonsEnabled
	{
		get
		{
			return p_buttonsEnabled;
		}
	}

	/// <summary>
	/// Write-only with four cases: true while not low starts the blink and plays the first alert;
	/// false while low stops it; true while already low plays only the repeat alert; false while
	/// not low does nothing. Example: setting true, true, false plays the alert, then the repeat
	/// alert, then stops the blink.
	/// </summary>
	public bool SetTimeRunningLow
	{
		set
		{
				if (value && !p_isTimeLow){
					foreach(UITweener tween in p_timeTweens)
					{ 
						// Reset and Sample(0) put each tween on its first frame, so the blink
						// always restarts from the beginning.
						tween.Reset();
						tween.Sample(0, false);
						tween.Play(true);
					}
					if(_timeLowAlert) NGUITools.PlaySound(_timeLowAlert);
					p_isTimeLow = true;
				}
				else if (!value && p_isTimeLow){
					foreach(UITweener tween in p_timeTweens)
					{
						// Snapping to frame 0 before disabling leaves the time label in its rest
						// state rather than frozen mid-blink.
						tween.Sample(0, false);
						tween.enabled = false;
					}
					p_isTimeLow = false;
				}
				else if (value && _timeLowRepeatAlert){
					NGUITools.PlaySound(_timeLowRepeatAlert);
				}
		}
	}

	public static HUDLogic Instance
	{
		get
		{
			return Singleton<HUDLogic, SingletonStandardPolicy>.Instance;
		}
	}
	#endregion
	
	#region MonoBehaviour
	public void Awake()
	{ 
		// A second HUD in the scene destroys itself here and skips all setup, so it never
		// subscribes to anything.
		if(!Singleton<HUDLogic, SingletonStandardPolicy>.InstanceSet(this))
		{
			Destroy(gameObject);
			return;
		}
	
		PostAwake();
		
		// Paired with the Unlisten in OnDestroy; OnKeysChange runs on every change to the keys
		// lock.
		Singleton<LockManager, SingletonPersistentPolicy>.Instance.Listen(MoneyPrice.c_keysLockName, OnKeysChange);
	}
	
	public void OnDestroy()
	{
		// Only the registered instance unsubscribes, matching the fact that only it subscribed in
		// Awake.
		if(Singleton<HUDLogic, SingletonStandardPolicy>.InstanceDestroyed(this))
		{
			Singleton<LockManager, SingletonPersistentPolicy>.Instance.Unlisten(MoneyPrice.c_keysLockName, OnKeysChange);
		}
	}
	
	void PostAwake()
	{
		// Requires an object tagged Player that carries a LawnMowerController. Every label, panel
		// and button used below must be assigned in the editor, except _labelKeys, which is
		// optional.
		GameObject player = GameObject.FindWithTag("Player");
		p_lawnMowerController = player.GetComponent<LawnMowerController>();
		
		p_lblFuelTween = _labelFuel.GetComponent<UITweener>();
		p_lblKeysTween = _labelKeys ? _labelKeys.GetComponent<UITweener>() : null;
		p_lblBadGrassTween = _labelBadGrass.GetComponent<UITweener>();
		p_lblHealthTween = _labelHealth.GetComponent<UITweener>();

		p_pGameOverTween = _pGameOver.GetComponent<UITweener>();
		p_pPauseTween = _pPause.GetComponent<UITweener>();
		p_pSuccessTween = _pSuccess.GetComponent<UITweener>();
		
		p_gasBar = GetComponentInChildren<GasBar>();
		p_powerupProgress = _pPowerUp.GetComponentInChildren<PowerupProgress>();

		p_vars = Singleton<GVars, SingletonStandardPolicy>.Instance;
		// Seeding from GVars means the first OnFuelChange compares against the real value.
		p_fuel = p_vars._fuel;

		p_keys = Singleton<LockManager, SingletonPersistentPolicy>.Instance[MoneyPrice.c_keysLockName];

		if (_labelKeys != null)
		{
			// Keys use the "N X" layout, for example 3 becomes "3 X". Health and bad grass use "X
			// N".
			_labelKeys.text = p_keys.ToString() + " X";
		}
		
		p_popupText = _pPopup.GetComponentInChildren<UILabel>();
		
		p_labelTime = _pTime.GetComponentInChildren<UILabel>();
		
		// Passing true also finds tweens on inactive children, so the time blink works even while
		// parts of the panel are hidden.
		p_timeTweens = _pTime.GetComponentsInChildren<UITweener>(true);
		
		UIEventListener.Get(_btnOverCoin.gameObject).onClick   += OnCoinUseClick;
		UIEventListener.Get(_btnOverRetry.gameObject).onClick  += OnLevelRetryClick;
		// Retry and exit handlers are shared by the game-over, pause and success panels.
		// CheckPanelBlocked and HideActivePanel work out which panel the click belongs to.
		UIEventListener.Get(_btnOverExit.gameObject).onClick   += OnLevelExitClick;
		
		UIEventListener.Get(_btnPause.gameObject).onClick        += OnPauseClick;
		UIEventListener.Get(_btnPauseContinue.gameObject).onClick       += OnPauseExitClick;
		UIEventListener.Get(_btnPauseExit.gameObject).onClick    += OnLevelExitClick;
		UIEventListener.Get(_btnPauseRetry.gameObject).onClick   += OnLevelRetryClick;
		
		UIEventListener.Get(_btnSuccessNext.gameObject).onClick  += OnLevelNextClick;
		UIEventListener.Get(_btnSuccessRetry.gameObject).onClick += OnLevelRetryClick;
		UIEventListener.Get(_btnSuccessExit.gameObject).onClick  += OnLevelExitClick;
		
		// All panels and popups start hidden.
		NGUITools.SetActive(_pGameOver.gameObject,  false);
		NGUITools.SetActive(_pPause.gameObject, false);
		NGUITools.SetActive(_pSuccess.gameObject,  false);
		NGUITools.SetActive(_pPopup.gameObject,  false);
		NGUITools.SetActive(_pPowerUp.gameObject,  false);
		NGUITools.SetActive(_noCoinsPopup.gameObject, false);
		NGUITools.SetActive(_noKeysPopup.gameObject, false);
		foreach(UISprite combo in _pCombos.GetComponentsInChildren<UISprite>())
		{ 
			combo.enabled = false;
		}
		
		// DoHideShop, not HideShop, so no "shop:hide" stat is logged at startup. It still clears
		// the HUD pause source and enables the buttons.
		DoHideShop();
		
		// These two handlers switch the main camera's image effect on and off.
		Singleton<InfoManual, SingletonStandardPolicy>.Instance._onManualShown += OnManualShown;
		Singleton<InfoManual, SingletonStandardPolicy>.Instance._onManualHidden += OnManualHidden;
    }

	void Start()
	{
		p_varMngr = p_vars._manager;
		// Fuel, bad grass, health and time values reach the labels only through these listeners.
		p_varMngr.Listen(GVars._fuel_str,     OnFuelChange);
		p_varMngr.Listen(GVars._badGrass_str, OnBadGrassChange);
		p_varMngr.Listen(GVars._health_str,   OnHealthChange);
		p_varMngr.Listen(GVars._time_str,     OnTimeChange);

        MoneyPrice.Init();
        MoneyPrice.Cache();
	}

	public void BlockingTipRunning(bool i_value)
	{
		p_blockingTipRunning = i_value;
	}

	/// <summary>
	/// Also hides or shows the pause button. The gas bar is only ever activated here, never
	/// deactivated.
	/// </summary>
	public void ButtonsEnableSet(bool i_value)
	{
		p_buttonsEnabled = i_value;
		
		foreach(GameObject controlledObject in _buttonEnabledControlledObjects)
			controlledObject.SetActive(p_buttonsEnabled);
			
		_btnPause.gameObject.SetActiveRecursively(p_buttonsEnabled);
		if(p_buttonsEnabled) p_gasBar.gameObject.SetActiveRecursively(p_buttonsEnabled);
	}

	public override void OnHudNotify(HudNotify i_sender, HudNotify.EHudType i_hudType, int i_parameter)
	{
		// The parameter is clamped to 0..1 and then raised by one, so the mower only receives 1 or
		// 2. For example, 5 becomes 1 and then 2, and -3 becomes 0 and then 1. The gas bar is told
		// the duration only if the mower accepts, with the flag true for state 2.
		if (i_hudType == HudNotify.EHudType.Gas)
		{
			float timeUsed = 0f;
			i_parameter = Mathf.Clamp(i_parameter, 0, 1); // 0 is used by the game already
			i_parameter++; // start at 1 - saves having to change all instances

			// if the mower accepted our state request....
			if (p_lawnMowerController.Activate(i_parameter, out timeUsed))
			{
				// ... then use the progressbar to signal the duration
				p_gasBar.SetProgressTime(i_parameter >= 2, timeUsed);
			}
		}
		else if (i_hudType == HudNotify.EHudType.NoCashPopup)
		{
			// The popup gets the player's choice first and is then closed.
			_noCoinsPopup.Result(i_parameter);
			NoCashPopup(false);
		}
		else if (i_hudType == HudNotify.EHudType.NoKeysPopup)
		{
			_noKeysPopup.Result(i_parameter);
			NoKeysPopup(false);
		}
	}

	public void Popup(string i_text, float i_duration)
	{
		if (i_text != null && i_text.Length > 0)
		{
			NGUITools.SetActive(_pPopup.gameObject, true);
			p_popupText.text = i_text;
			StartCoroutine(Co_Popup(i_duration));
		}
	}

	private IEnumerator Co_Popup(float i_duration)
	{
		yield return new WaitForSeconds(i_duration);
		NGUITools.SetActive(_pPopup.gameObject, false);
	}
	
	public void NoCashPopup(bool i_visible)
	{
		// Shown through the popup's own Activate; hidden by deactivating its object directly.
		if (i_visible)
			_noCoinsPopup.Activate();
		else
			NGUITools.SetActive(_noCoinsPopup.gameObject, false );
	}

	public void NoKeysPopup(bool i_visible)
	{
		if (i_visible)
		{
			// The keys popup pauses the game with the HUD source. Closing it, including through
			// OnHudNotify, lifts that pause unless the shop, which holds the same source, is open.
			Singleton<Logic, SingletonStandardPolicy>.Instance.SetPause(true, Logic.FPauseSource.HUD);
			_noKeysPopup.Activate();
		}
		else
		{
			NGUITools.SetActive(_noKeysPopup.gameObject, false );
			if (!p_isShopShown)
				Singleton<Logic, SingletonStandardPolicy>.Instance.SetPause(false, Logic.FPauseSource.HUD);
		}
	}
	
	void OnBuyFuelClick()
	{
		// The cooldown and effect run only when the shop reports a completed purchase through
		// OnFuelPurchased.
		GuiScreenShop.Instance.Purchase("fuel",OnFuelPurchased);
	}

	void OnFuelPurchased(string i_id)
	{
		StartCoroutine(Co_ButtonDisableTemporarily(_fuelButton, _fuelDisableTime));
		if (_fuelPurchaseEffect != null)
		{
			_fuelPurchaseEffect.Play();
		}
	}
	
	void OnBuyPotionClick()
	{
		// With a stored potion, health is set to Logic._health and the count drops by one, for
		// example from 2 to 1. The same effect path as a fresh purchase then runs.
		if (Singleton<GVars, SingletonStandardPolicy>.Instance._nPotions > 0)
		{
			// use one already purchased
			p_varMngr.Set(GVars._health_str, Singleton<Logic, SingletonStandardPolicy>.Instance._health);
			p_varMngr.Set(GVars._nPotions_str, Singleton<GVars, SingletonStandardPolicy>.Instance._nPotions-1);
			OnPotionPurchased("potion");
		}
		else
		{
			// purchase one first
			GuiScreenShop.Instance.Purchase("potion",OnPotionPurchased);
		}
	}

	void OnPotionPurchased(string i_id)
	{
		Singleton<PacManMovement, SingletonStandardPolicy>.Instance.LaunchPotionEffect();
		StartCoroutine(Co_ButtonDisableTemporarily(_potionButton, _potionDisableTime));
	}
	
	IEnumerator Co_ButtonDisableTemporarily(GameObject i_button, float i_disableTime)
	{

		// The collider is optional; without one, only the sprites are greyed.
		if (i_button.collider != null)
		{
			i_button.collider.enabled = false;
		}

		foreach (UISprite spr in i_button.GetComponentsInChildren<UISprite>())
		{
			spr.color = Color.gray;
		}

		yield return new WaitForSeconds( i_disableTime );

		// Sprites are restored to white, not to whatever colour they had before.
		foreach (UISprite spr in i_button.GetComponentsInChildren<UISprite>())
		{
			spr.color = Color.white;
		}

		if (i_button.collider != null)
		{
			i_button.collider.enabled = true;
		}
	}


	// shop has been clicked, we need to act different here if the shop is opened
	public void OnShopClick(GameObject i_btnObj)
	{
		// in this case buttons are not active, but still we need to close the shops
		if (!p_buttonsEnabled && !p_isShopShown)
		{
			return;
		}

		if (p_blockingTipRunning)
		{
			return;
		}

		if (p_isGameOverShown)
		{
			return;
		}

		if (p_isSuccessShown)
		{
			return;
		}
		
		if (p_isPauseShown)
		{
			return;
		}

		if (p_isShopBlocked)
		{
			return;
		}
		
		// Toggles the shop open or closed once every guard has passed.
		if (!p_isShopShown)
			ShowShop();
		else
			HideShop();
	}
	
	public void HideShopIfOpen()
	{
		if (p_isShopShown)
		{
			HideShop();
		}
	}

	void ShowShop()
	{
		// Opening the shop pauses with the HUD source and disables the buttons. Hiding it reverses
		// both.
		Singleton<LevelStats, SingletonAutoCreatePolicy>.Instance.NewEvent("shop:show");
		GuiScreenShop.Instance.Activate();
		p_isShopShown = true;
		p_isShopBlocked = false;
		Singleton<Logic, SingletonStandardPolicy>.Instance.SetPause(true, Logic.FPauseSource.HUD);
		ButtonsEnableSet(false);
	}

	void HideShop()
	{
		Singleton<LevelStats, SingletonAutoCreatePolicy>.Instance.NewEvent("shop:hide");
		DoHideShop();
	}

	private void DoHideShop()
	{
		// Also hides the info manual, which fires OnManualHidden through the subscription in
		// PostAwake.
		NGUITools.SetActive(GuiScreenShop.Instance.gameObject, false);
		GuiScreenShop.Instance.Deactivate();
		Singleton<InfoManual, SingletonStandardPolicy>.Instance.Hide();
		p_isShopShown = false;
		p_isShopBlocked = false;
		Singleton<Logic, SingletonStandardPolicy>.Instance.SetPause(false, Logic.FPauseSource.HUD);
		ButtonsEnableSet(true);
	}
	
	void OnShopExitClick(GameObject i_btnObj)
	{
		if (p_isShopBlocked)
		{
			return;
		}

		HideShop();
	}
	
	void Update()
	{
	}
	
	// ************************************
	// GameOver
	// ************************************
	
	public void ShowGameOver(bool i_continueAllowed)
	{
		// Kept for OnGameOverTween, which hides the continue panel after the tween when continuing
		// is not allowed.
		p_continueAllowed = i_continueAllowed;
		
		NGUITools.SetActive(_pGameOver.gameObject, true);
		// A one-second scale tween; NGUI calls OnGameOverTween by name on this object when it
		// finishes.
		TweenScale tween = UITweener.Begin<TweenScale>(_pGameOver.gameObject,1);
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = "OnGameOverTween";
		p_isGameOverShown = true;
		p_isGameOverBlocked = true;
		
		if (p_continueAllowed)
		{
		Singleton<HudContinuePanel, SingletonStandardPolicy>.Instance.ShowNormal();
		}
		else
		{
			NGUITools.SetActive(Singleton<HudContinuePanel, SingletonStandardPolicy>.Instance.gameObject, false);
		}
		}

	public void OnCoinUseClick(GameObject i_btnObj)
	{
		// Ignored while the game-over tween is still running.
		if (p_isGameOverBlocked) return;
		
		// With no continues left, the no-coins view is shown. The count is then read again because
		// it may have changed by the time the check below runs.
		if (Singleton<LockManager, SingletonPersistentPolicy>.Instance["shop.consumibles.continues"] <= 0)
		{
			Singleton<HudContinuePanel, SingletonStandardPolicy>.Instance.ShowNoCoins();
		}

		// check we have some available at this point - it might have changed.
		if (Singleton<LockManager, SingletonPersistentPolicy>.Instance["shop.consumibles.continues"] > 0)
		{
			Singleton<LevelStats, SingletonAutoCreatePolicy>.Instance.NewEvent("continue:coin");
			Singleton<Logic, SingletonStandardPolicy>.Instance.Raise();

			// Hide GameOver
			p_pGameOverTween.Toggle();
			p_isGameOverShown = false;
			p_isGameOverBlocked = true;

			// The continue is spent after Raise. For example, a count of 1 revives the player and
			// leaves 0.
			Singleton<LockManager, SingletonPersistentPolicy>.Instance["shop.consumibles.continues"] -= 1;
		}
	}

	void OnGameOverTween()
	{
		// Runs after both the show and the hide tween. The panel stays active only if it is still
		// meant to be shown, and clicks are allowed again.
		NGUITools.SetActive(_pGameOver.gameObject, p_isGameOverShown);
		p_isGameOverBlocked = false;

		if (!p_continueAllowed)
			NGUITools.SetActive(Singleton<HudContinuePanel, SingletonStandardPolicy>.Instance.gameObject, false);
	}

	void HideGameOver()
	{
		// Hide GameOver
		p_pGameOverTween.Toggle();
		p_isGameOverShown = false;
		p_isGameOverBlocked = true;
	}
	
	void OnLevelNextClick(GameObject i_btnObj)
	{
		if (CheckPanelBlocked()) 
		{
			return;
		}
		
		// Retry and exit follow the same pattern: refuse while blocked, act on Logic, then close
		// whichever panel is open.
		Singleton<Logic, SingletonStandardPolicy>.Instance.LevelNext();
		HideActivePanel();
	}

	void OnLevelRetryClick(GameObject i_btnObj)
	{
		if (CheckPanelBlocked())
		{
			return;
		}
		Singleton<Logic, SingletonStandardPolicy>.Instance.LevelRestart();
		HideActivePanel();
	}

	void OnLevelExitClick(GameObject i_btnObj)
	{
		if (CheckPanelBlocked())
		{
			return;
		}	
		Singleton<Logic, SingletonStandardPolicy>.Instance.LevelExit();
		HideActivePanel();
	}

	bool CheckPanelBlocked()
	{
		// Each condition reduces to "shown or blocked". Panels are checked in the order game over,
		// success, shop, pause, and the first match decides. Example: game over hidden and idle,
		// success shown with its tween done, so the method returns false and the click proceeds.
		if(p_isGameOverShown || (!p_isGameOverShown && p_isGameOverBlocked)) 
		{
			return p_isGameOverBlocked;
		}
		else if (p_isSuccessShown || (!p_isSuccessShown && p_isSuccessBlocked))
		{
			return p_isSuccessBlocked;
		}
		else if (p_isShopShown || (!p_isShopShown && p_isShopBlocked))
		{
			return p_isShopBlocked;
		}
		else if (p_isPauseShown || (!p_isPauseShown && p_isPauseBlocked))
		{
			return p_isPauseBlocked;
		}
		return false;
	}
	
	void HideActivePanel()
	{
		// Uses the same priority order but looks only at shown flags.
		if (p_isGameOverShown)
		{
			HideGameOver();
		}
		else if (p_isSuccessShown)
		{
			HideSuccess();
		}
		else if (p_isShopShown)
		{
			HideShop();
		}
		else if (p_isPauseShown)
		{
			HidePause();
		}
	}
	
	// ************************************
	// Pause
	// ************************************
	
	public void ShowPause()
	{
		// Pauses with the GamePause source, separate from the HUD source the shop uses.
		NGUITools.SetActive(_pPause.gameObject, true);
		TweenScale tween = UITweener.Begin<TweenScale>(_pPause.gameObject, 1);
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = "OnPauseTween";
		p_isPauseShown = true;
		p_isPauseBlocked = true;
		Singleton<Logic, SingletonStandardPolicy>.Instance.SetPause(true, Logic.FPauseSource.GamePause);
	}
	
	void HidePause()
	{
		// Hide Pause
		p_pPauseTween.Toggle();
		p_isPauseShown = false;
		p_isPauseBlocked = true;
		// Unpauses immediately, while the hide tween is still playing.
		Singleton<Logic, SingletonStandardPolicy>.Instance.SetPause(false, Logic.FPauseSource.GamePause);
	}
	
	void OnPauseClick(GameObject i_btnObj)
	{
		// Pause is refused while any other panel is up or the pause panel is animating.
		if (!p_buttonsEnabled)
		{
			return;
		}
		if (p_blockingTipRunning)
		{
			return;
		}
		if (p_isGameOverShown)
		{
			return;
		}
		if (p_isSuccessShown)
		{
			return;
		}
		if (p_isShopShown)
		{
			return;
		}
		if (p_isPauseBlocked)
		{
			return;
		}

		if (!p_isPauseShown)
			ShowPause();
		else
			HidePause();
	}
	
	void OnPauseExitClick(GameObject i_btnObj)
	{
		// Ignored until the pause show tween has finished.
		if (p_isPauseBlocked)
		{
			return;
		}
		HidePause();
	}
	
	void OnPauseTween()
	{
		// Deactivates the pause panel only once the hide tween is done.
		NGUITools.SetActive(_pPause.gameObject, p_isPauseShown);
		p_isPauseBlocked = false;
	}
	
	// ************************************
	// Success
	// ************************************
	
	public void ShowSuccess(	bool i_grass, bool i_time, bool i_kills, bool i_newGrass, bool i_newTime, bool i_newKills,
								int i_grassCoins, int i_timeCoins, int i_killsCoins, int i_coins, int i_seconds, int i_requiredSeconds, int i_initialCoins, int i_initialKeys)
	{
        NGUITools.SetActive(_pSuccess.gameObject, true);

		TweenScale tween = UITweener.Begin<TweenScale>(_pSuccess.gameObject, 1);
		tween.eventReceiver = gameObject;
        tween.callWhenFinished = "OnSuccessTween";
        p_isSuccessShown = true;
		p_isSuccessBlocked = true;
        // The level-complete view gets every figure now; its animation starts in OnSuccessTween.
        _pSuccess.GetComponent<HudLevelComplete>().Show(i_grass, i_time, i_kills, i_newGrass, i_newTime, i_newKills, i_grassCoins, i_timeCoins, i_killsCoins, i_coins, i_seconds, i_requiredSeconds, i_initialCoins, i_initialKeys);
	}

	void HideSuccess()
	{
		// Hide Success
		p_pSuccessTween.Toggle();
		p_isSuccessShown = false;
		p_isSuccessBlocked = true;
	}
	
	void OnSuccessTween()
	{
		// The view animates in after the show tween and is told false after the hide tween.
		_pSuccess.GetComponent<HudLevelComplete>().Animate(p_isSuccessShown);
		NGUITools.SetActive(_pSuccess.gameObject, p_isSuccessShown);
		p_isSuccessBlocked = false;
	}

	void OnManualShown()
	{
		ImageEffectBase manualEffects = Camera.main.GetComponent<ImageEffectBase>();
		if (manualEffects != null)
		{
			manualEffects.enabled = true;
		}
	}

	void OnManualHidden()
	{
		ImageEffectBase manualEffects = Camera.main.GetComponent<ImageEffectBase>();
		if (manualEffects != null)
		{
			manualEffects.enabled = false;
		}
	}
	
	void ControlTutorialShow()
	{
		// Acts only in joystick control with full-screen mode and an assigned tutorial.
		if (Singleton<PacManMovement, SingletonStandardPolicy>.Instance._joystickControlled && Singleton<JoystickControl, SingletonStandardPolicy>.Instance._fullScreenMode && _fullScreenTutorial != null)
			_fullScreenTutorial.Show();
	}
	
	void ControlTutorialHide()
	{
		if (Singleton<PacManMovement, SingletonStandardPolicy>.Instance._joystickControlled && Singleton<JoystickControl, SingletonStandardPolicy>.Instance._fullScreenMode && _fullScreenTutorial != null)
			_fullScreenTutorial.Hide();
	}

	// ************************************
	// Powerup
	// ************************************
	
	public void SetPowerup(bool i_active, int i_step = 0)
	{
		// The bool overload shows or hides the panel and sets the step; the enum overload always
		// shows it and also picks the card by the enum's integer value.
		NGUITools.SetActive(_pPowerUp.gameObject, i_active);
		p_powerupProgress.SetProgress(i_step);
	}

	public void SetPowerup(PowerUps.EPowerUp i_type, int i_step = 0)
	{
		// start or continue animation
		NGUITools.SetActive(_pPowerUp.gameObject, true);
		p_powerupProgress.SetCard((int)i_type);
		p_powerupProgress.SetProgress(i_step);
	}

	public void TimeEnableSet(bool i_enabled)
	{
		NGUITools.SetActive(_pTime.gameObject, i_enabled);
	}

	public void BadGrassEnableSet(bool i_enabled)
	{
		_labelBadGrass.enabled = i_enabled;
		_spriteBadGrass.enabled = i_enabled;
	}

	#endregion
	
	
	#region Private Method
	
	void OnHealthChange(object i_newVal, object i_by)
	{
		// The boxed value must be an int, otherwise the cast throws.
		p_health = (int)i_newVal;
		
		_labelHealth.text = "X " + p_health;
		
		if(!p_healthTweening)
		{
			// A half-second scale pulse. The coroutine reverses it after the same delay, and only
			// then can another pulse start.
			UITweener.Begin<TweenScale>(_labelHealth.gameObject, 0.5f);
			StartCoroutine(Co_HealthTweenDisable(0.5f));
			p_healthTweening = true;
		}
	}
	
	void OnTimeChange(object i_newVal, object i_by)
	{
		try
		{
			// Only a boxed float unboxes here. A boxed int throws, which is caught and logged
			// below, and the label keeps its old text.
			float newVal = (float)i_newVal;
			if (newVal < 0)
			{
				// Negative times show as zero.
				newVal = 0;
			}
			p_labelTime.text = CommonUtils.FormatMinutesAndSeconds(newVal);
		}
		catch(Exception)
		{
			Debug.LogWarning("OnTimeChange - maybe an int was supplied instead of a float?");
		}
	}
	
	void OnBadGrassChange(object i_newVal, object i_by)
	{
		p_badGrass = (int)i_newVal;

		_labelBadGrass.text = "X " + p_badGrass;
		if(!p_badGrassTweening)
		{
			UITweener.Begin<TweenScale>(_labelBadGrass.gameObject, 0.5f);
			StartCoroutine(Co_BadGrassTweenDisable(0.5f));
			p_badGrassTweening = true;
		}
	}

	void OnKeysChange(string i_lock, int i_newVal)
	{
		p_keys = i_newVal;

        // Without a keys label, only the count is stored.
        if (_labelKeys == null)
        {
            return;
        }

		_labelKeys.text = p_keys.ToString() + " X";

		if(!p_keysTweening)
		{
			UITweener.Begin<TweenScale>(_labelKeys.gameObject, 0.2f);
			StartCoroutine(Co_KeysTweenDisable(0.2f));
			p_keysTweening = true;
		}
	}

	void OnFuelChange(object i_newVal, object i_by)
	{
		int sentVal = (int)i_newVal;
		// The pickup sound plays only when fuel rises. For example, going from 3 to 4 plays it,
		// and going from 4 to 3 does not.
		if (sentVal > p_fuel) Singleton<AudioManager, SingletonAutoCreatePolicy>.Instance["fuel.pickup"].Play(p_gasBar.audio);
		p_fuel = sentVal;

		// Two-digit format, for example 7 becomes "07".
		_labelFuel.text = p_fuel.ToString("D2");
		if(!p_fuelTweening)
		{
			UITweener.Begin<TweenScale>(_labelFuel.gameObject, 0.2f);
			StartCoroutine(Co_FuelTweenDisable(0.2f));
			p_fuelTweening = true;
		}
		
		p_gasBar.SetGas(p_fuel);
	}

	IEnumerator Co_KeysTweenDisable(float i_delay)
	{
		yield return new WaitForSeconds(i_delay);
		// Toggle plays the pulse backwards to shrink the label, then clearing the flag allows the
		// next pulse; the other three coroutines do the same for their labels.
		p_lblKeysTween.Toggle();
		p_keysTweening = false;
	}

	IEnumerator Co_BadGrassTweenDisable(float i_delay)
	{
		yield return new WaitForSeconds(i_delay);
		p_lblBadGrassTween.Toggle();
		p_badGrassTweening = false;
	}

	IEnumerator Co_HealthTweenDisable(float i_delay)
	{
		yield return new WaitForSeconds(i_delay);
		p_lblHealthTween.Toggle();
		p_healthTweening = false;
	}

	IEnumerator Co_FuelTweenDisable(float i_delay)
	{
		yield return new WaitForSeconds(i_delay);
		p_lblFuelTween.Toggle();
		p_fuelTweening = false;
	}

	#endregion
}
