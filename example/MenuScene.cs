using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene 0, the menu: the persistent services, the camera, GuiLogic with every screen and popup,
/// the menu shop, the info manual and the level modes.
/// </summary>
public static class MenuScene
{
	public static void Build()
	{
		// The services come first, before any screen is built.
		Services();

		GameObject l_camera = Kit.Root("Camera");
		l_camera.tag = "MainCamera";
		l_camera.AddComponent<Camera>();
		// A mask of 0 selects no layer for raycasts, as in the comic scene.
		l_camera.AddComponent<UICamera>().eventReceiverMask = 0;
		// Off at start; Look reports it once something turns it on.
		l_camera.AddComponent<ImageEffectBase>().enabled = false;
		l_camera.transform.position = new Vector3(0.0f, 0.0f, -10.0f);

		GameObject l_ui = Kit.UiRoot("UI");
		GuiLogic l_logic = l_ui.AddComponent<GuiLogic>();
		// The GameObject buttons send to: the same root that holds l_logic.
		GameObject l_go = l_ui;
		UIRoot l_root = l_ui.AddComponent<UIRoot>();
		DemoLogo l_demo = Kit.Add<UITexture>(l_ui, "DemoLogo").gameObject.AddComponent<DemoLogo>();
		l_demo._uiRoot = l_root;
		l_demo._moveAround = true;
		Kit.Label(l_ui, "Title", "").gameObject.AddComponent<LocalizedUILabel>()._key = "menu-title";
		Kit.Label(l_ui, "Coins", "").gameObject.AddComponent<GuiLockValueLabel>()._lockName = "coins";
		Kit.Label(l_ui, "Keys", "").gameObject.AddComponent<GuiLockValueLabel>()._lockName = "keys";

		l_logic._mainMenuScreen = MainMenu(l_ui, l_go);
		l_logic._worldSelectScreen = Worlds(l_ui, l_logic);
		l_logic._stageSelectScreen = Stages(l_ui, l_logic);
		l_logic._controlSelectScreen = Controls(l_ui, l_logic);
		l_logic._creditsScreen = Credits(l_ui, l_go);
		l_logic._slotsScreen = Slots(l_ui, l_go);
		// Unlike the HUD's, these popups get the GuiLogic.
		l_logic._noCoinsPopup = Popups.NoCoins(l_ui, l_logic);
		l_logic._noKeysPopup = Popups.NoKeys(l_ui, l_logic);
		l_logic._genericPopup = Popups.Generic(l_ui, l_logic);
		l_logic._dealPanel = Kit.Obj("DealPanel", l_ui);
		// The shop gets the GuiLogic and no HUD.
		ShopUi.Build(l_ui, l_logic, null);
		Manual.Build(l_ui);

		// the menu's monsters walk across the screen, a zombie in each costume it owns
		MonsterShowcase l_showcase = Kit.Root("MonsterShowcase").AddComponent<MonsterShowcase>();
		l_showcase._spawnTime = 1.0f;
		// One prefab at speed 4, two monsters, a spawn time of one second.
		l_showcase._numMonsters = 2;
		l_showcase._prefabs = new MonsterShowcasePrefab[] { new MonsterShowcasePrefab { _prefab = Monsters.Zombie(), _speed = 4.0f } };
		iTweenPath l_route = Kit.Obj("Route", l_showcase.gameObject).AddComponent<iTweenPath>();
		// One route, straight along x from -6 to 6.
		l_route.nodes = new List<Vector3> { new Vector3(-6.0f, 0.0f, 0.0f), new Vector3(6.0f, 0.0f, 0.0f) };
		l_showcase._availableRoutes = new iTweenPath[] { l_route };

		// the background's texture by the screen's width, and what shows only on Android
		UITexture l_background = Kit.Add<UITexture>(l_ui, "Background");
		l_background.material = new Material();
		HighResTextureManager l_textures = Kit.Root("HighResTextures").AddComponent<HighResTextureManager>();
		// The two textures of the one background material, named "background" and "background-hd".
		Texture2D l_normal = Kit.Texture(), l_high = new Texture2D(8, 8);
		l_normal.name = "background";
		l_high.name = "background-hd";
		l_textures._items = new HighResTextureItem[] { new HighResTextureItem { _mats = new Material[] { l_background.material }, _normal = l_normal, _highRes = l_high } };
		// Each label shows on its own platform only.
		Kit.Label(l_ui, "AndroidOnly", "Android").gameObject.AddComponent<PlatformDepObj>()._activeOnAndroid = true;
		Kit.Label(l_ui, "IOSOnly", "iOS").gameObject.AddComponent<PlatformDepObj>()._activeOnIOS = true;

		// the menu's music: two soundtracks cross-faded over two sources
		MusicManager l_music = Kit.Root("Music").AddComponent<MusicManager>();
		// Two silent four-second clips over two music sources; Effects is a third, separate
		// source.
		l_music._SoundTracks = new AudioClip[] { AudioClip.Silent("menu-theme", 4.0f), AudioClip.Silent("menu-theme-2", 4.0f) };
		l_music._MusicSource1 = Kit.Add<AudioSource>(l_music.gameObject, "Source1").gameObject;
		l_music._MusicSource2 = Kit.Add<AudioSource>(l_music.gameObject, "Source2").gameObject;
		l_music._EffectsSource = Kit.Add<AudioSource>(l_music.gameObject, "Effects").gameObject;

		LevelModes l_modes = Kit.Root("LevelModes").AddComponent<LevelModes>();
		// Two worlds, matching the two world buttons and the world1 and world2 scenes.
		l_modes._worlds = new LevelModesWorldData[2];
		for(int w = 0; w < 2; ++w)
		{
			// Each world gets its own clone of s_modes, so changing one world's levels leaves the
			// other world and s_modes as they are.
			l_modes._worlds[w] = new LevelModesWorldData { _levels = (LevelModeConfig.ELevelType[])WorldScene.s_modes.Clone() };
		}
		// Called last, once every component is set.
		Kit.Wake();
	}

	/// <summary>The persistent objects the first scene holds (each destroys itself when it comes again).</summary>
	public static void Services()
	{
		GameObject l_isc = Kit.Root("ISC");
		ISC l_iscScript = l_isc.AddComponent<ISC>();
		l_iscScript._targetFrameRate = 30;
		// A demo build only when GAME_DEMO is exactly "1".
		l_iscScript._demoBuild = System.Environment.GetEnvironmentVariable("GAME_DEMO") == "1";
		// the one real-time clock: a second would read a zero step
		l_isc.AddComponent<UTime>();

		LevelLoader l_loader = Kit.Root("LevelLoader").AddComponent<LevelLoader>();
		l_loader._mainTexture = new Texture2D[] { Kit.Texture() };
		l_loader._barBackground = Kit.Texture();
		l_loader._barImage = Kit.Texture();
		l_loader._tips = new string[] { "loading-tip" };

		GLang l_lang = Kit.Root("GLang").AddComponent<GLang>();
		l_lang._languageFiles = new LangItem[]
		{
			new LangItem { _lang = SystemLanguage.English, _textFile = Kit.Text("english.txt"), _additionalFiles = new TextAsset[0] },
			new LangItem { _lang = SystemLanguage.Spanish, _textFile = Kit.Text("spanish.txt"), _additionalFiles = new TextAsset[0] }
		};
		// a name that is no SystemLanguage is ignored, as if unset
		SystemLanguage l_forced;
		// Case-insensitive; an unset variable fails the parse and leaves _forcedLanguage as it is.
		if(System.Enum.TryParse(System.Environment.GetEnvironmentVariable("GAME_LANGUAGE"), true, out l_forced))
		{
			l_lang._forcedLanguage = l_forced;
		}
		// Spanish texts print with their own font, a little lower.
		FontChanger l_fonts = Kit.Root("FontChanger").AddComponent<FontChanger>();
		UIFont l_spanishFont = Kit.Asset("SpanishFont").AddComponent<UIFont>();
		// Under Spanish, labels in the default font switch to the Spanish one, moved 2 units down.
		l_fonts._fontReplacers = new FontChangerItem[]
		{
			new FontChangerItem { _language = SystemLanguage.Spanish, _fontReplacements = new UIFontPair[] { new UIFontPair { _originalFont = Kit.Font, _targetFont = l_spanishFont, _labelOffset = new Vector3(0.0f, -2.0f, 0.0f) } } }
		};

		ShopUi.Prices(Kit.Root("GShopPriceList").AddComponent<GShopPriceList>());
		Manual.Data(Kit.Root("InfoManualData").AddComponent<InfoManualData>());
		InAppWrapper l_inApp = Kit.Root("InAppWrapper").AddComponent<InAppWrapper>();
		string l_check = System.Environment.GetEnvironmentVariable("GAME_PURCHASE_CHECK_URL");
		// An unset or empty variable falls back to the built-in address.
		l_inApp._checkUrl = string.IsNullOrEmpty(l_check) ? "http://127.0.0.1:9/mm.mm" : l_check;
		// the first and the second paid mower each complete an achievement, and both complete their parent
		// it waits for the intro (FirstStartGame turns it on)
		SocialWrapper l_social = Kit.Root("SocialWrapper").AddComponent<SocialWrapper>();
		l_social.enabled = false;
		// "mower" counts to 2, one for each child achievement that counts to 1.
		l_social._achievements = new SocialAchievement[] {
			new SocialAchievement { _id = "mower", _maxValue = 2 }, new SocialAchievement { _id = "mower.first", _maxValue = 1 }, new SocialAchievement { _id = "mower.second", _maxValue = 1 } };
		Kit.Root("AudioManager").AddComponent<AudioManager>();

		GameObject l_intro = Kit.Root("Intro");
		FirstStartGame l_first = l_intro.AddComponent<FirstStartGame>();
		// no music of its own: the menu's MusicManager plays the one menu music
		l_first._videoFile = "intro.mp4";
	}

	static GuiScreen MainMenu(GameObject i_ui, GameObject i_logic)
	{
		GameObject l_screen = Kit.Obj("MainMenu", i_ui);
		GuiScreenMainMenu l_menu = l_screen.AddComponent<GuiScreenMainMenu>();
		l_menu._logoAnchor = Kit.Add<UIAnchor>(l_screen, "Logo");
		// The logo scales to full size and its color tweens, each over half a second.
		Kit.Tween<TweenScale>(l_menu._logoAnchor.gameObject, 0.5f).to = Vector3.one;
		Kit.Tween<TweenColor>(l_menu._logoAnchor.gameObject, 0.5f);
		l_menu._playButton = Kit.Button(l_screen, "Play", i_logic, "ActivateWorldSelect");
		TweenPosition l_slide = l_menu._playButton.gameObject.AddComponent<TweenPosition>();
		// The play button slides in from 400 units below over 0.5 seconds.
		l_slide.from = new Vector3(0.0f, -400.0f, 0.0f);
		l_slide.duration = 0.5f;
		l_menu._shopButton = Kit.Button(l_screen, "Shop", i_logic, "ActivateShop");
		Manual.Link(l_screen, "Info", "menu.main");
		Kit.Button(l_screen, "Lottery", i_logic, "ActivateLottery");
		Kit.Button(l_screen, "Credits", i_logic, "ActivateCredits");
		Kit.Button(l_screen, "Quit", i_logic, "ExitApp");
		UIButton l_tap = Kit.Button(l_screen, "TapToGo");
		// The checkbox state lives in the "settings.tapToGo" lock and starts unchecked;
		// OnTouchCheck on the logic hears each change.
		UICheckbox l_check = l_tap.gameObject.AddComponent<UICheckbox>();
		l_check.eventReceiver = i_logic;
		l_check.functionName = "OnTouchCheck";
		l_check.startsChecked = false;
		l_tap.gameObject.AddComponent<GuiLockValueCheckbox>()._lockName = "settings.tapToGo";
		return l_menu;
	}

	static GuiScreen Worlds(GameObject i_ui, GuiLogic i_logic)
	{
		GameObject l_screen = Kit.Obj("Worlds", i_ui);
		GuiScreenWorld l_worlds = l_screen.AddComponent<GuiScreenWorld>();
		l_worlds._grid = Kit.Add<GuiSpringPosition>(l_screen, "Grid");
		l_worlds._worldButtons = new UIButton[2];
		// Worlds are numbered from 1: button w goes to index w - 1 and passes w itself to the
		// logic.
		for(int w = 1; w <= 2; ++w)
		{
			GuiNotify l_button = Kit.Notify(l_worlds._grid.gameObject, "World" + w, i_logic, w);
			l_worlds._worldButtons[w - 1] = l_button.GetComponent<UIButton>();
			Kit.Sprite(Kit.Obj("SprLocked", l_button.gameObject), "Lock").spriteName = "lock";
			GameObject l_stats = Kit.Obj("Stats", l_button.gameObject);
			UILabel l_percent = Kit.Label(l_stats, "Percentage", "");
			l_percent.gameObject.AddComponent<GuiWorldPercentageLabel>()._numWorld = w;
			Kit.Sprite(Kit.Obj("WorldOff", l_button.gameObject), "Off").spriteName = "world off";
		}
		Kit.Button(l_screen, "Back", i_logic.gameObject, "ActivateMainMenu");
		return l_worlds;
	}

	static GuiScreenStage Stages(GameObject i_ui, GuiLogic i_logic)
	{
		GameObject l_screen = Kit.Obj("Stages", i_ui);
		GuiScreenStage l_stages = l_screen.AddComponent<GuiScreenStage>();
		GameObject l_box = Kit.Prefab("LevelBox");
		// On the UI layer with a collider and UIButton, so every box made from it takes taps and
		// Look lists it.
		l_box.layer = Kit.c_uiLayer;
		l_box.AddComponent<BoxCollider>();
		l_box.AddComponent<UIButton>();
		l_box.AddComponent<GuiNotify>();
		Kit.Label(l_box, "Number", "");
		GuiLevelBox l_levelBox = l_box.AddComponent<GuiLevelBox>();
		l_levelBox._darkMode = Kit.Sprite(l_box, "Dark");
		l_levelBox._puzzleMode = Kit.Sprite(l_box, "Puzzle");
		l_levelBox._timeMode = Kit.Sprite(l_box, "Time");
		l_levelBox._surviveMode = Kit.Sprite(l_box, "Survive");
		foreach(UISprite l_mode in new UISprite[] { l_levelBox._darkMode, l_levelBox._puzzleMode, l_levelBox._timeMode, l_levelBox._surviveMode })
		{
			// Sprite names follow the object names: "Dark" becomes "mode dark".
			l_mode.spriteName = "mode " + l_mode.name.ToLower();
		}
		l_levelBox._completeTrophy = Kit.Add<UISlicedSprite>(l_box, "CompleteTrophy");
		l_levelBox._timeTrophy = Kit.Add<UISlicedSprite>(l_box, "TimeTrophy");
		l_levelBox._killsTrophy = Kit.Add<UISlicedSprite>(l_box, "KillsTrophy");
		l_stages._levelBoxPrefab = l_box;
		l_stages._guiLogic = i_logic;
		l_stages._tittle = Kit.Label(l_screen, "Title", "");
		l_stages._topGrid = Kit.Add<GuiSpringPosition>(l_screen, "TopGrid");
		l_stages._bottomGrid = Kit.Add<GuiSpringPosition>(l_screen, "BottomGrid");
		// The kills and time boxes sit apart from the two grids.
		l_stages._levelBoxKills = SpecialBox(l_screen, "KillsBox");
		l_stages._levelBoxTime = SpecialBox(l_screen, "TimeBox");
		Kit.Button(l_screen, "Back", i_logic.gameObject, "ActivateWorldSelect");
		return l_stages;
	}

	static GuiLevelSpecialBox SpecialBox(GameObject i_screen, string i_name)
	{
		GameObject l_box = Kit.Button(i_screen, i_name).gameObject;
		l_box.AddComponent<GuiNotify>();
		GuiLevelSpecialBox l_special = l_box.AddComponent<GuiLevelSpecialBox>();
		l_special._lockValueLabel = Kit.Label(l_box, "Value", "");
		return l_special;
	}

	static GuiScreen Controls(GameObject i_ui, GuiLogic i_logic)
	{
		GameObject l_screen = Kit.Obj("Controls", i_ui);
		GuiScreen l_controls = l_screen.AddComponent<GuiScreen>();
		// Pad passes 0, Touch passes 1.
		Kit.Notify(l_screen, "Pad", i_logic, 0);
		Kit.Notify(l_screen, "Touch", i_logic, 1);
		return l_controls;
	}

	static GuiScreen Credits(GameObject i_ui, GameObject i_logic)
	{
		GameObject l_screen = Kit.Obj("Credits", i_ui);
		GuiScreenCredits l_credits = l_screen.AddComponent<GuiScreenCredits>();
		Kit.Label(l_screen, "Text", "credits");
		Kit.Button(l_screen, "Web").gameObject.AddComponent<GuiButtonUrlShow>()._url = "http://localhost/";
		Kit.Button(l_screen, "Back", i_logic, "ActivateMainMenu");
		return l_credits;
	}

	static GuiScreenSlotMachine Slots(GameObject i_ui, GameObject i_logic)
	{
		GameObject l_screen = Kit.Obj("Slots", i_ui);
		// Three reels and three prize lines: coins, a mower upgrade, and the lottery-only hat.
		SlotMachine l_machine = l_screen.AddComponent<SlotMachine>();
		l_machine._slots = new SlotMachineCylinder[3];
		for(int i = 0; i < 3; ++i)
		{
			l_machine._slots[i] = Kit.Add<UITexture>(l_screen, "Reel" + i).gameObject.AddComponent<SlotMachineCylinder>();
		}
		// Reel speeds run between 2 and 3; start, run and stop take 0.5, 1 and 0.5 seconds, 2
		// seconds in all.
		l_machine._minSpeed = 2.0f;
		l_machine._maxSpeed = 3.0f;
		l_machine._startTime = 0.5f;
		l_machine._runTime = 1.0f;
		l_machine._stopTime = 0.5f;
		GuiScreenSlotMachine l_slots = l_screen.AddComponent<GuiScreenSlotMachine>();
		l_slots._messageLabel = Kit.Label(l_screen, "Message", "");
		l_slots._textOnFreeUse = "slots-free";
		l_slots._textOnPayingUse = "slots-paying";
		l_slots._backButton = Kit.Button(l_screen, "Back", i_logic, "ActivateMainMenu").gameObject;
		GameObject l_play = Kit.Button(l_screen, "Spin", l_screen, "OnPlayClicked").gameObject;
		// DestroyImmediate takes UIButton off at once, so UIImageButtonEx is the button on Spin
		// from here on.
		Object.DestroyImmediate(l_play.GetComponent<UIButton>());
		l_slots._playButton = l_play.AddComponent<UIImageButtonEx>();
		l_slots._playButtonTween = Kit.Tween<TweenScale>(l_play, 0.5f);
		l_slots._winPanelLabel = Kit.Label(l_screen, "Prize", "");
		l_slots._winItemSprite = Kit.Sprite(l_screen, "PrizeItem");
		l_slots._winItemHalo = Kit.Sprite(l_screen, "Halo");
		// Each line's probability is 0.2, which makes 0.6 over the three.
		l_slots._lines = new SlotMachineLine[]
		{
			new SlotMachineLine { _name = "coins", _probability = 0.2f, _prizes = new SlotMachinePrize[] { new SlotMachinePrize { _lockId = "coins", _kind = SlotMachinePrize.EKind.Coins, _value = 50, _prizeTag = "slots-prize-coins", _spriteName = "coins" } } },
			new SlotMachineLine { _name = "upgrade", _probability = 0.2f, _prizes = new SlotMachinePrize[] { new SlotMachinePrize { _lockId = "shop.upgrades.mower.1", _kind = SlotMachinePrize.EKind.Upgrade, _maxValue = 3, _prizeTag = "slots-prize-upgrade", _spriteName = "mower.1" } } },
			new SlotMachineLine { _name = "hat", _probability = 0.2f, _prizes = new SlotMachinePrize[] { new SlotMachinePrize { _lockId = "shop.perso.hat.1", _prizeTag = "slots-prize-hat", _spriteName = "lucky.hat" } } }
		};
		// The effects go on the UI root, not on the slots screen.
		l_slots._looseEffect = Kit.Effect(i_ui, "NoPrize", "no prize this time", 0.3f);
		l_slots._winEffect = Kit.Effect(i_ui, "Win", "a prize!", 0.3f);
		return l_slots;
	}
}
