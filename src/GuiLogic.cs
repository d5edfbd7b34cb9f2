/*
 * Drives the menu flow: it shows at most one menu screen at a time and routes button presses from
 * GuiNotify components either to the open popup or to the current screen. Each Activate method
 * first calls DeactivateMenu on the screen held in p_activeScreenPtr, then activates the new
 * screen and records it in both p_activeScreen and p_activeScreenPtr, so those two fields must
 * change together. OnGuiNotify uses p_activeScreen, p_activeWorld and p_activeLevel to step from
 * world select to stage select, sometimes through control select, and finally to loading the level
 * through ISC. A camera image effect is switched along with the slots screen and the info manual.
 */
using UnityEngine;
using System;

/// <summary>
/// GUI logic for the menu screens and popups
/// </summary>
public class GuiLogic : GuiNotifyTarget
{
    // Screens that can be activated from this class
    public enum EGuiScreen
    {
        MainMenu,
        World,
        Stage,
        Shop,
        Slots,
        Credits,
        ControlSelect
    }
    /// <summary>
    /// Which popup, if any, is open; while it is not None, OnGuiNotify treats any button press as
    /// an answer to that popup instead of a screen action.
    /// </summary>
    private enum EPopupType
    {
        None,
        NoCoins,
        NoKeys,
        Other
    }

    #region references
    // _gui elements
    public GuiScreen _mainMenuScreen;
    public GuiScreen _worldSelectScreen;
    public GuiScreenStage _stageSelectScreen;
    public GuiScreen _creditsScreen;
    public GuiScreenSlotMachine _slotsScreen;
    public GuiScreen _controlSelectScreen;
    public NoCoinsPopup _noCoinsPopup;
    public NoKeysPopup _noKeysPopup;
    public GenericPopup _genericPopup;
    public GameObject _dealPanel;
    #endregion

    #region data
    // current states
    private int p_activeWorld;
    /// <summary>
    /// Zero-based level index derived from the stage button's parameter.
    /// </summary>
    private int p_activeLevel;
    private EGuiScreen p_activeScreen;
    /// <summary>
    /// Screen currently shown, which DeactivateMenu hides; null before the first screen is
    /// activated.
    /// </summary>
    private GuiScreen p_activeScreenPtr;
    private EPopupType p_activePopup;
    /// <summary>
    /// Image effect on the main camera, looked up in Start; it may be absent, so each use checks it
    /// first.
    /// </summary>
    private ImageEffectBase p_imageEffect;
    #endregion

    public static GuiLogic Instance
    {
        get
        {
            return Singleton<GuiLogic, SingletonStandardPolicy>.Instance;
        }
    }

    public void Awake()
    {
        if (!Singleton<GuiLogic, SingletonStandardPolicy>.InstanceSet(this))
        {
            return;
        }
    }

    /// <summary>
    /// Removes the tap-to-go listener added in Start, but only when this object was the registered
    /// singleton.
    /// </summary>
    public void OnDestroy()
    {
        if (Singleton<GuiLogic, SingletonStandardPolicy>.InstanceDestroyed(this))
        {
            Singleton<LockManager, SingletonPersistentPolicy>.Instance
                .Unlisten("settings.tapToGo", TapControlAnalytics);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Cleared before ActivateMainMenu so that its DeactivateMenu call finds no screen to hide.
        p_activeScreenPtr = null;

        p_imageEffect = Camera.main.GetComponent<ImageEffectBase>();

        // Disable all screens
        NGUITools.SetActive(_worldSelectScreen.gameObject, false);
        NGUITools.SetActive(_stageSelectScreen.gameObject, false);
        NGUITools.SetActive(_controlSelectScreen.gameObject, false);
        NGUITools.SetActive(_creditsScreen.gameObject, false);
        // The shop screen is reached through its own singleton, not through a field of this class.
        NGUITools.SetActive(GuiScreenShop.Instance.gameObject, false);
        NGUITools.SetActive(_slotsScreen.gameObject, false);
        NGUITools.SetActive(_noCoinsPopup.gameObject, false);
        NGUITools.SetActive(_noKeysPopup.gameObject, false);
        NGUITools.SetActive(_genericPopup.gameObject, false);
        NGUITools.SetActive(_dealPanel, false);
        
        // To show the menu
        ActivateMainMenu();
        // Prices are set up and cached at startup; ActivateShop caches them again if they are
        // still unavailable.
        MoneyPrice.Init();
        MoneyPrice.Cache();

        AnalyticsWrapper.DesignEvent("main:menu");
        // Registers TapControlAnalytics for the settings.tapToGo key; OnDestroy removes it again.
        Singleton<LockManager, SingletonPersistentPolicy>.Instance
            .Listen("settings.tapToGo", TapControlAnalytics);

        // The manual callbacks switch the camera effect and can bring back the main menu; see
        // OnManualShown and OnManualHidden.
        Singleton<InfoManual, SingletonStandardPolicy>.Instance._onManualShown += OnManualShown;
        Singleton<InfoManual, SingletonStandardPolicy>.Instance._onManualHidden += OnManualHidden;
    }

    private void TapControlAnalytics(string i_id, int i_value)
    {
        // A stored value of 0 is logged as pad control, any other value as touch.
        AnalyticsWrapper.DesignEvent( i_value == 0 ? "control:pad" : "control:touch" );
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Single entry point for GuiNotify presses. An open popup takes priority: the press closes it,
    /// and for the coins and keys popups the parameter goes to the popup's Result after it is
    /// hidden. Otherwise the parameter's meaning depends on the current screen; on screens other
    /// than World, Stage and ControlSelect a press does nothing here.
    /// </summary>
    public override void OnGuiNotify(GuiNotify i_sender, int i_parameter)
    {
        LockManager l_lm = Singleton<LockManager, SingletonPersistentPolicy>.Instance;

        if (p_activePopup != EPopupType.None)
        {
            if (p_activePopup == EPopupType.NoCoins)
            {
                NoCashPopup(false);
                _noCoinsPopup.Result(i_parameter);
            }
            else if (p_activePopup == EPopupType.NoKeys)
            {
                NoKeysPopup(false);
                _noKeysPopup.Result(i_parameter);
            }
            else
            {
                GenericPopup(false);
            }
        }
        else
            // Depending on the screen we're in
            if (p_activeScreen == GuiLogic.EGuiScreen.World)
            {
                // Action on pressing a World logo
                p_activeWorld = i_parameter;
                // The button's parameter becomes the world number, which ActivateStageSelect hands
                // to the stage screen.
                ActivateStageSelect();
            }
            else
                if (p_activeScreen == GuiLogic.EGuiScreen.Stage)
                {
                    // Action on pressing a Stage button
                    if (i_parameter <= 0)
                    {
                        // Parameters of zero or less show the coming-soon popup and stop here, so
                        // no level is loaded for them.
                        ComingSoonPopup("coming-soon-bonus-levels");
                        return;
                    }

                    // Stage select is hidden directly, without DeactivateMenu, so
                    // p_activeScreenPtr still refers to it until the next Activate call.
                    NGUITools.SetActive(_stageSelectScreen.gameObject, false);

                    if (i_parameter > 0)
                    {
                        // Stage buttons count from 1 and levels from 0: a button with parameter 3
                        // loads level 2.
                        p_activeLevel = i_parameter - 1;
                    }
                    else
                    {
                        p_activeLevel = ISC.s_worldLastOrdinaryLevel + Mathf.Abs(i_parameter);
                    }

                    // The control choice is shown when none has been saved yet
                    // (settings.controlSet is 0) and every time before world 1, level 0; in all
                    // other cases the level loads at once.
                    if (l_lm["settings.controlSet"] == 0 || (p_activeWorld == 1 && p_activeLevel == 0))
                    {
                        ActivateControlSelect();
                    }
                    else
                    {
                        Singleton<ISC, SingletonPersistentPolicy>.Instance
                            .SceneLevelLoad(p_activeWorld, p_activeLevel);
                    }
                } else if (p_activeScreen == EGuiScreen.ControlSelect)
                {
                    NGUITools.SetActive(_controlSelectScreen.gameObject, false);
                    // The parameter from the control screen is stored as the tap-to-go setting,
                    // and controlSet becomes 1, so later stage picks skip this screen unless they
                    // are world 1, level 0.
                    l_lm["settings.tapToGo"] = i_parameter;
                    l_lm["settings.controlSet"] = 1;
                    Singleton<ISC, SingletonPersistentPolicy>.Instance
                        .SceneLevelLoad(p_activeWorld, p_activeLevel);
                }
    }

    public void ComingSoonPopup(string i_textTag)
    {
    }

    /// <summary>
    /// Only records whether the generic popup is open; it shows or hides nothing itself.
    /// </summary>
    public void GenericPopup(bool i_visible)
    {
        p_activePopup = i_visible ? EPopupType.Other : EPopupType.None;
    }

    /// <summary>
    /// Shows or hides the coins popup and keeps p_activePopup in step, so OnGuiNotify knows where
    /// the next press belongs.
    /// </summary>
    public void NoCashPopup(bool i_visible)
    {
        if (i_visible)
        {
            _noCoinsPopup.Activate();
            p_activePopup = EPopupType.NoCoins;
        }
        else
        {
            NGUITools.SetActive(_noCoinsPopup.gameObject, false);
            p_activePopup = EPopupType.None;
        }
    }

    /// <summary>
    /// Same pattern as NoCashPopup, for the keys popup; the slot machine screen opens it through
    /// GuiLogic.Instance.
    /// </summary>
    public void NoKeysPopup(bool i_visible)
    {
        if (i_visible)
        {
            _noKeysPopup.Activate();
            p_activePopup = EPopupType.NoKeys;
        }
        else
        {
            NGUITools.SetActive(_noKeysPopup.gameObject, false);
            p_activePopup = EPopupType.None;
        }
    }

    #region Exit Functions
    /// <summary>
    /// To quit the game, when pushed the quit button
    /// </summary>
    private void ExitApp()
    {
        Application.Quit();
    }
    #endregion
    #region Menu Activations

    /// <summary>
    /// Hides the current screen, lets it run its own Deactivate and forgets it; does nothing when
    /// no screen is recorded.
    /// </summary>
    private void DeactivateMenu()
    {
        if(p_activeScreenPtr != null)
        {
            NGUITools.SetActive(p_activeScreenPtr.gameObject, false);
            p_activeScreenPtr.Deactivate();
            p_activeScreenPtr = null;
        }
    }

    /// <summary>
    /// The camera effect is switched off on the main menu; ActivateLottery is the one activation
    /// that switches it on.
    /// </summary>
    private void ActivateMainMenu()
    {
        if (p_imageEffect)
        {
            p_imageEffect.enabled = false;
        }

        DeactivateMenu();
        _mainMenuScreen.Activate();
        p_activeScreen = EGuiScreen.MainMenu;
        p_activeScreenPtr = _mainMenuScreen;
    }

    private void ActivateWorldSelect()
    {
        AnalyticsWrapper.DesignEvent("main:play");

        DeactivateMenu();
        _worldSelectScreen.Activate();
        p_activeScreen = EGuiScreen.World;
        p_activeScreenPtr = _worldSelectScreen;
    }

    private void ActivateStageSelect()
    {
        DeactivateMenu();
        // Unlike the other screens, the stage screen is activated with the chosen world number.
        _stageSelectScreen.Activate(p_activeWorld);
        p_activeScreen = EGuiScreen.Stage;
        p_activeScreenPtr = _stageSelectScreen;
    }

    private void ActivateControlSelect()
    {
        DeactivateMenu();
        _controlSelectScreen.Activate();
        p_activeScreen = EGuiScreen.ControlSelect;
        p_activeScreenPtr = _controlSelectScreen;
    }

    private void ActivateCredits()
    {
        DeactivateMenu();
        _creditsScreen.Activate();
        p_activeScreen = EGuiScreen.Credits;
        p_activeScreenPtr = _creditsScreen;
    }

    private void ActivateShop()
    {
        AnalyticsWrapper.DesignEvent("main:shop");
        // Prices are cached again on entry if the startup caching in Start did not make them
        // available.
        if (!MoneyPrice.Available)
        {
            MoneyPrice.Cache();
        }

        DeactivateMenu();
        GuiScreenShop.Instance.Activate();
        p_activeScreen = EGuiScreen.Shop;
        p_activeScreenPtr = GuiScreenShop.Instance;
    }

    private void ActivateLottery()
    {
        AnalyticsWrapper.DesignEvent("main:lottery");

        DeactivateMenu();

        // Enabled after DeactivateMenu and kept on for the slots screen; OnManualHidden leaves it
        // on while Slots is the current screen.
        if (p_imageEffect)
        {
            p_imageEffect.enabled = true;
        }

        _slotsScreen.Activate();
        p_activeScreen = EGuiScreen.Slots;
        p_activeScreenPtr = _slotsScreen;
    }
    #endregion

    private void OnTouchCheck(bool i_state)
    {
        // Converts the checkbox state into the 1 or 0 stored under settings.tapToGo.
        Singleton<LockManager, SingletonPersistentPolicy>.Instance["settings.tapToGo"] = i_state ? 1 : 0;
    }


    private void OnManualShown()
    {
        // The effect is enabled for the manual only when it opens over the shop.
        if (p_activeScreen == EGuiScreen.Shop)
        {
            if (p_imageEffect)
            {
                p_imageEffect.enabled = true;
            }
        }
    }

    private void OnManualHidden()
    {
        // No recorded screen means the manual closed before any menu was shown, so the main menu
        // is brought up here.
        if (p_activeScreenPtr == null)
        {
            // We skipped the manual from main menu
            ActivateMainMenu();
        }

        // Every screen except slots runs without the camera effect, so it is turned off again when
        // the manual closes.
        if (p_activeScreen != EGuiScreen.Slots)
        {
            if (p_imageEffect)
            {
                p_imageEffect.enabled = false;
            }
        }
    }
}
