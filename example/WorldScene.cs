using UnityEngine;

/// <summary>
/// Scenes 1 and 2, the worlds: LevelManager with ten levels (a TiledMap with its LevelConfig each),
/// Logic with GVars, the player, the HUD, and the level's helpers.
/// </summary>
public static class WorldScene
{
	public const int c_width = 6;
	public const int c_height = 4;

	/// <summary>Each level's mode (the menu's LevelModes shows the same).</summary>
	public static readonly LevelModeConfig.ELevelType[] s_modes =
	{
		LevelModeConfig.ELevelType.Normal, LevelModeConfig.ELevelType.Dark, LevelModeConfig.ELevelType.TimeAttack,
		LevelModeConfig.ELevelType.TimeSurvive, LevelModeConfig.ELevelType.Puzzle, LevelModeConfig.ELevelType.Normal,
		LevelModeConfig.ELevelType.Normal, LevelModeConfig.ELevelType.Normal, LevelModeConfig.ELevelType.Normal,
		LevelModeConfig.ELevelType.Normal
	};

	public static void Build(int i_world)
	{
		GameObject l_camera = Kit.Root("Camera");
		l_camera.tag = "MainCamera";
		Camera l_cam = l_camera.AddComponent<Camera>();
		l_camera.AddComponent<UICamera>().eventReceiverMask = 0;
		l_camera.AddComponent<ImageEffectBase>().enabled = false;
		l_camera.transform.position = new Vector3(c_width * 0.55f, 8.0f, c_height * 0.55f - 3.0f);
		l_camera.transform.rotation = Quaternion.Euler(65.0f, 0.0f, 0.0f);
		l_cam.fieldOfView = 60.0f;

		GameObject l_light = Kit.Root("Light");
		l_light.tag = "Light";
		l_light.AddComponent<Light>();

		Kit.Root("UTime").AddComponent<UTime>();
		Kit.Root("AudioManager").AddComponent<AudioManager>();

		GameObject l_globals = Kit.Root("Globals");
		GVars l_vars = l_globals.AddComponent<GVars>();
		l_globals.AddComponent<GlobalsManager>()._managedScript = l_vars;

		GameObject l_logicObj = Kit.Root("Logic");
		l_logicObj.AddComponent<AudioSource>().clip = Kit.Clip("level-music");
		Logic l_logic = l_logicObj.AddComponent<Logic>();
		l_logic._lightConfig = new LightingConfig();

		Player();
		Levels(i_world);
		Hud.Build();

		GameObject l_joystick = Kit.Root("Joystick");
		l_joystick.AddComponent<JoystickControl>();
		Kit.Root("MouseFallThrough").AddComponent<MouseFallThrough>();

		Comics(Kit.UiRoot("ComicInGame"));

		GameObject l_helpers = Kit.Root("Helpers");
		Kit.Add<PersoManager>(l_helpers, "PersoManager");
		Kit.Add<KillComboEffects>(l_helpers, "KillCombo");
		Kit.Add<OnomatoManager>(l_helpers, "Onomatopeia");
		PowerUps l_powerUps = Kit.Add<PowerUps>(l_helpers, "PowerUps");
		l_powerUps._prefab = PowerUpPrefab();
		CoinSpawner l_coins = Kit.Add<CoinSpawner>(l_helpers, "CoinSpawner");
		l_coins._coins = new CoinSpawnItem[] { new CoinSpawnItem { _prefab = CoinPrefab(), _nCoins = 1 } };
		GameObject l_twister = Kit.Obj("Twister", l_helpers);
		l_twister.AddComponent<BoxCollider>().isTrigger = true;
		l_twister.AddComponent<Twister>().enabled = false;
		ThumbstackPlacer l_placer = Kit.Add<ThumbstackPlacer>(l_helpers, "ThumbstackPlacer");
		l_placer._prefab = Kit.Prefab("Thumbstack");
		l_placer._prefab.AddComponent<BoxCollider>().isTrigger = true;
		l_placer._prefab.AddComponent<Thumbstack>();
		Kit.Wake();
	}

	static void Player()
	{
		GameObject l_player = Kit.Root("Player");
		l_player.tag = "Player";
		CharacterController l_controller = l_player.AddComponent<CharacterController>();
		l_controller.height = 0.8f;
		l_controller.radius = 0.3f;
		l_player.AddComponent<PacManMovement>();
		l_player.AddComponent<PlayerDecorations>();
		l_player.AddComponent<ExpressionManager>();
		l_player.AddComponent<PlayerAnim>();
		l_player.AddComponent<PlayerDamage>();
		LawnMowerController l_mowers = l_player.AddComponent<LawnMowerController>();
		l_mowers._lawnMower = new LawnMowerBase[]
		{
			Kit.Add<LawnMowerType0>(l_player, "Mower0"),
			Kit.Add<LawnMowerType1>(l_player, "Mower1"),
			Kit.Add<LawnMowerType2>(l_player, "Mower2")
		};
		Kit.Add<Light>(l_player, "PlayerLight");
	}

	static void Levels(int i_world)
	{
		GameObject l_manager = Kit.Root("Levels");
		l_manager.AddComponent<LevelManager>();
		GameObject l_wall = Kit.Prefab("Wall");
		GameObject l_floor = Kit.Prefab("Floor");
		for(int l = 0; l < 10; ++l)
		{
			GameObject l_mapObj = Kit.Obj("Level" + l.ToString("D2"), l_manager);
			TiledMap l_map = l_mapObj.AddComponent<TiledMap>();
			l_map._mapWidth = c_width;
			l_map._mapHeight = c_height;
			Layout(l_map._tiles, c_width, c_height, l_floor, (x, y) => true);
			Layout(l_map._verticalWalls, c_width + 1, c_height, l_wall, (x, y) => x == 0 || x == c_width || (x == 3 && y < 2));
			Layout(l_map._horizontalWalls, c_width, c_height + 1, l_wall, (x, y) => y == 0 || y == c_height);
			LevelConfig l_config = l_mapObj.AddComponent<LevelConfig>();
			l_config._fuelConfig._initialFuel = 10;
			l_config._levelModeConfig._badGrassToDie = 0;
			l_config._levelModeConfig._mode = s_modes[l];
			l_config._levelModeConfig._time = 60.0f;
			l_config._playerConfig._normalSpeed = 3.0f;
			l_config._playerConfig._highSpeed = 4.5f;

			GameObject l_ground = Kit.Obj("Ground", l_mapObj);
			l_ground.layer = LayerMask.NameToLayer("Ground");
			BoxCollider l_box = l_ground.AddComponent<BoxCollider>();
			l_box.isTrigger = true;
			l_box.size = new Vector3(c_width * 1.1f, 1.0f, c_height * 1.1f);
			l_ground.transform.localPosition = new Vector3(c_width * 0.55f, -0.5f, c_height * 0.55f);

			for(int x = 0; x < c_width; ++x)
			{
				for(int y = 0; y < c_height; ++y)
				{
					GameObject l_grass = Kit.Obj("Grass", l_mapObj);
					l_grass.transform.localPosition = new Vector3((x + 0.5f) * 1.1f, 0.0f, (y + 0.5f) * 1.1f);
					l_grass.AddComponent<BoxCollider>().isTrigger = true;
					l_grass.AddComponent<Grass>();
				}
			}
		}
	}

	static void Layout(TileConfigMatrix i_matrix, int i_width, int i_height, GameObject i_prefab, System.Func<int, int, bool> i_where)
	{
		i_matrix._width = i_width;
		i_matrix._height = i_height;
		for(int x = 0; x < i_width; ++x)
		{
			for(int y = 0; y < i_height; ++y)
			{
				if(i_where(x, y))
				{
					i_matrix[x, y] = new TileConfig { _prefab = i_prefab };
				}
			}
		}
	}

	/// <summary>The in-level comic: a panel a side, a skip button and the tip box.</summary>
	static void Comics(GameObject i_root)
	{
		ComicInGame l_comic = i_root.AddComponent<ComicInGame>();
		l_comic._useGLang = true;
		l_comic._leftPanel = ComicPanel(i_root, "Left");
		l_comic._rightPanel = ComicPanel(i_root, "Right");
		l_comic._skipButton = Kit.Button(i_root, "Skip");
		l_comic._tipBox = Kit.Obj("TipBox", i_root);
		Kit.Label(l_comic._tipBox, "Text", "");
		Kit.Sprite(l_comic._tipBox, "Box");
	}

	static UIPanel ComicPanel(GameObject i_root, string i_name)
	{
		UIPanel l_panel = Kit.Add<UIPanel>(i_root, i_name);
		Kit.Tween<TweenPosition>(l_panel.gameObject, 0.3f);
		Kit.Sprite(l_panel.gameObject, "Character");
		GameObject l_text = Kit.Obj("Text", l_panel.gameObject);
		l_text.AddComponent<ComicInGameText>();
		Kit.Label(l_text, "Label", "");
		return l_panel;
	}

	static GameObject CoinPrefab()
	{
		GameObject l_coin = Kit.Prefab("Coin");
		l_coin.AddComponent<BoxCollider>().isTrigger = true;
		l_coin.AddComponent<Coin>();
		return l_coin;
	}

	static GameObject PowerUpPrefab()
	{
		GameObject l_power = Kit.Prefab("PowerUp");
		l_power.AddComponent<BoxCollider>().isTrigger = true;
		l_power.AddComponent<PowerUp>();
		return l_power;
	}
}
