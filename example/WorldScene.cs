using System.Collections.Generic;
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

	/// <summary>World 1 or 2; the samples scene is world 1 with its level picker and the samples.</summary>
	public static void Build(int i_world, bool i_samples = false)
	{
		GameObject l_camera = Kit.Root("Camera");
		l_camera.tag = "MainCamera";
		Camera l_cam = l_camera.AddComponent<Camera>();
		l_camera.AddComponent<UICamera>().eventReceiverMask = 0;
		l_camera.AddComponent<ImageEffectBase>().enabled = false;
		// framed at the game's field of view (the one the twister returns to), aimed at the player's start (the
		// origin, where he wakes: the camera keeps that offset from him), from far enough to see round him
		l_camera.transform.position = new Vector3(0.0f, 20.0f, -20.0f / Mathf.Tan(65.0f * Mathf.Deg2Rad));
		l_camera.transform.rotation = Quaternion.Euler(65.0f, 0.0f, 0.0f);
		l_cam.fieldOfView = 26.0f;

		GameObject l_light = Kit.Root("Light");
		l_light.tag = "Light";
		l_light.AddComponent<Light>();

		// each sound id the game asks for plays a clip of that name
		AudioManager l_sounds = Kit.Root("AudioManager").AddComponent<AudioManager>();
		string[] l_ids = { "player.hurt", "tip.show", "grass.mow", "fuel.pickup", "door.open", "door.close", "door.button", "coin.pickup", "armor.on", "armor.off" };
		l_sounds._items = System.Array.ConvertAll(l_ids, id => new AudioManagerItem { _id = id, _audios = new AudioManagerElement[] { new AudioManagerElement { _clip = AudioClip.Silent(id, 2.0f) } } });

		GameObject l_globals = Kit.Root("Globals");
		GVars l_vars = l_globals.AddComponent<GVars>();
		l_globals.AddComponent<GlobalsManager>()._managedScript = l_vars;

		GameObject l_logicObj = Kit.Root("Logic");
		AudioSource l_music = l_logicObj.AddComponent<AudioSource>();
		l_music.clip = Kit.Clip("level-music");
		l_music.loop = true;
		Logic l_logic = l_logicObj.AddComponent<Logic>();
		l_logic._lightConfig = new LightingConfig();

		GameObject l_player = Player();
		LevelManager l_levels = Levels(i_world);
		Hud.Build();

		GameObject l_joystick = Kit.Root("Joystick");
		l_joystick.AddComponent<JoystickControl>();
		Kit.Root("MouseFallThrough").AddComponent<MouseFallThrough>();

		Comics(Kit.UiRoot("ComicInGame"));

		GameObject l_helpers = Kit.Root("Helpers");
		// the monsters that wear costumes
		List<GameObject> l_dressed = new List<GameObject>();
		foreach(TiledMap l_map in l_levels._levelsByName)
		{
			foreach(MonsterGeneratorConfig l_gen in l_map.GetComponent<LevelConfig>()._monsters)
			{
				if(l_gen._monster.GetComponent<PersoConfig>() != null)
				{
					l_dressed.Add(l_gen._monster);
				}
			}
		}
		Kit.Add<PersoManager>(l_helpers, "PersoManager")._prefabList = l_dressed.ToArray();
		Combos(Kit.Obj("KillCombo", l_helpers));
		OnomatoManager l_words = Kit.Add<OnomatoManager>(l_helpers, "Onomatopeia");
		l_words._config = new OnomatoConfig[] { new OnomatoConfig { _name = "combo", _object = WordPrefab(), _size = new Vector2(500.0f, 250.0f),
			_grow = new OnomatoDinamycs { _initialSize = new Vector2(100.0f, 50.0f), _time = 0.3f }, _lifeTime = 1.0f, _material = new Material() } };
		PowerUps l_powerUps = Kit.Add<PowerUps>(l_helpers, "PowerUps");
		l_powerUps._prefab = PowerUpPrefab();
		CoinSpawner l_coins = Kit.Add<CoinSpawner>(l_helpers, "CoinSpawner");
		l_coins._coins = new CoinSpawnItem[] { new CoinSpawnItem { _prefab = CoinPrefab(), _nCoins = 1 } };
		GameObject l_twister = Kit.Obj("Twister", l_helpers);
		BoxCollider l_funnel = l_twister.AddComponent<BoxCollider>();
		l_funnel.isTrigger = true;
		l_twister.AddComponent<Rigidbody>().isKinematic = true;
		l_twister.AddComponent<Twister>().enabled = false;
		ThumbstackPlacer l_placer = Kit.Add<ThumbstackPlacer>(l_helpers, "ThumbstackPlacer");
		l_placer._prefab = Kit.Prefab("Thumbstack");
		l_placer._prefab.AddComponent<BoxCollider>().isTrigger = true;
		Thumbstack l_tack = l_placer._prefab.AddComponent<Thumbstack>();
		l_tack._freezeTime = 3.0f;
		l_tack._trapEffect = Kit.Effect(l_placer._prefab, "Trap", "a monster is caught", 0.3f);
		if(i_samples)
		{
			l_levels._guiSelector = true;
			Samples.Build(l_player, l_levels, l_camera);
		}
		Kit.Wake();
		// the popup starts with the scene, then hides until a message needs it
		GenericPopup.Instance.Invoke("Deactivate", 0.0f);
		// so does the key purchase panel, hidden until a level opens it
		GameObject.Find("KeyPurchase").SetActive(false);
		if(i_samples)
		{
			Samples.Started();
		}
	}

	static GameObject Player()
	{
		GameObject l_player = Kit.Root("Player");
		l_player.tag = "Player";
		CharacterController l_controller = l_player.AddComponent<CharacterController>();
		l_controller.height = 0.8f;
		l_controller.radius = 0.3f;
		// off until a level loads (LevelManager turns the player's control on)
		l_player.AddComponent<PacManMovement>().enabled = false;
		l_player.AddComponent<PlayerDecorations>();
		// the gardener's faces: calm, and a smile that effects may show for a while
		ExpressionManager l_faces = l_player.AddComponent<ExpressionManager>();
		l_faces._default = "calm";
		l_faces._expressions = new ExpressionItem[] {
			new ExpressionItem { _name = "calm", _renderers = new Renderer[] { Kit.Add<Renderer>(l_player, "FaceCalm") } },
			new ExpressionItem { _name = "smile", _renderers = new Renderer[] { Kit.Add<Renderer>(l_player, "FaceSmile") } } };
		// the gardener idles or runs with each mower's pair of clips
		Kit.Moves<AnimationManager>(l_player, "idle", "run", "idle.mower1", "run.mower1", "idle.mower2", "run.mower2");
		l_player.AddComponent<PlayerAnim>()._animations = new PlayerAnimItem[] { new PlayerAnimItem { _idleAnimation = "idle", _runAnimation = "run" },
			new PlayerAnimItem { _idleAnimation = "idle.mower1", _runAnimation = "run.mower1" }, new PlayerAnimItem { _idleAnimation = "idle.mower2", _runAnimation = "run.mower2" } };
		PlayerDamage l_damage = l_player.AddComponent<PlayerDamage>();
		l_damage._flashTime = 1.5f;
		l_damage._hurtEffect = Kit.Effect(l_player, "Hurt", "ouch", 0.3f);
		l_player.GetComponent<PacManMovement>()._spinesHurtEffect = Kit.Effect(l_player, "Spines", "the bad grass pricks", 0.3f);
		LawnMowerController l_mowers = l_player.AddComponent<LawnMowerController>();
		l_mowers._lawnMower = new LawnMowerBase[]
		{
			Kit.Add<LawnMowerType0>(l_player, "Mower0"),
			Kit.Add<LawnMowerType1>(l_player, "Mower1"),
			Kit.Add<LawnMowerType2>(l_player, "Mower2")
		};
		for(int i = 0; i < 3; ++i)
		{
			l_mowers._lawnMower[i]._config = new LawnMowerConfig { _time = i == 0 ? 0.0f : 5.0f, _cost = i == 0 ? 0 : 3 };
			l_mowers._lawnMower[i]._activateEffect = Kit.Effect(l_mowers._lawnMower[i].gameObject, "On", "mower " + i + " on", 0.1f);
		}
		// the free mower's blades spin while the gardener runs
		LawnMowerAnim l_blades = Kit.Moves<AnimationManager>(l_mowers._lawnMower[0].gameObject, "blades.still", "blades.spin").gameObject.AddComponent<LawnMowerAnim>();
		l_blades._idleAnimation = "blades.still";
		l_blades._runAnimation = "blades.spin";
		// The first mower looks as far as it is upgraded.
		LockLevelDependentPerso l_looks = l_mowers._lawnMower[1].gameObject.AddComponent<LockLevelDependentPerso>();
		l_looks._lockName = "shop.upgrades.mower.1";
		l_looks._persoList = new PersoElement[4];
		for(int i = 0; i < 4; ++i)
		{
			l_looks._persoList[i] = new PersoElement { _config = new RendererMaterialRelation[0], _applyEffect = Kit.Effect(l_looks.gameObject, "Look" + i, "mower 1 looks upgraded " + i + " times", 0.1f) };
		}
		// The second mower, once upgraded, leaves a mine where it starts.
		GameObject l_mine = Kit.Prefab("Mine");
		l_mine.AddComponent<BoxCollider>().isTrigger = true;
		LandMine l_landMine = l_mine.AddComponent<LandMine>();
		l_landMine._enableEffect = Kit.Effect(l_mine, "Arm", "the mine is armed", 0.5f);
		l_landMine._explodeEffect = Kit.Effect(l_mine, "Explode", "boom", 0.3f);
		((LawnMowerType2)l_mowers._lawnMower[2])._up1BombPrefab = l_mine;
		// Turning on the first mower counts for its achievement; the second sets a condition that does.
		l_mowers._lawnMower[1]._activateEffect.transform.GetChild(0).gameObject.AddComponent<DFXAchievementEffect>()._achievementId = "mower.first";
		ConditionSimple l_second = Kit.Obj("SecondMowerUsed", l_player).AddComponent<ConditionSimple>();
		l_second._id = "mower.second";
		OnConditionAchievement l_onSecond = l_second.gameObject.AddComponent<OnConditionAchievement>();
		l_onSecond._achievement = "mower.second";
		l_onSecond._condition = l_second;
		DFXConditionValueSetEffect l_set = l_mowers._lawnMower[2]._activateEffect.transform.GetChild(0).gameObject.AddComponent<DFXConditionValueSetEffect>();
		l_set._affects = DFXModifiesObject.Specific;
		l_set._transform = l_second.transform;
		// The paid mowers meet what they mow down or kill with a trigger of their own.
		for(int i = 1; i < 3; ++i)
		{
			l_mowers._lawnMower[i].gameObject.AddComponent<BoxCollider>().isTrigger = true;
			l_mowers._lawnMower[i].gameObject.AddComponent<Rigidbody>().isKinematic = true;
		}
		Kit.Add<Light>(l_player, "PlayerLight");
		return l_player;
	}

	static LevelManager Levels(int i_world)
	{
		GameObject l_manager = Kit.Root("Levels");
		LevelManager l_levels = l_manager.AddComponent<LevelManager>();
		// The maps wait inactive: LevelManager activates the one it loads.
		l_levels._levelsByName = new TiledMap[10];
		GameObject l_wall = Kit.Prefab("Wall");
		GameObject l_floor = Kit.Prefab("Floor");
		GameObject l_fuel = FuelPrefab();
		GameObject l_spot = Kit.Prefab("PowerUpSpot");
		for(int l = 0; l < 10; ++l)
		{
			GameObject l_mapObj = Kit.Obj("Level" + l.ToString("D2"), l_manager);
			// What a map holds is on the Ground layer: LevelManager activates that when it loads the map.
			l_mapObj.layer = LayerMask.NameToLayer("Ground");
			TiledMap l_map = l_mapObj.AddComponent<TiledMap>();
			l_levels._levelsByName[l] = l_map;
			l_mapObj.SetActive(false);
			l_map._mapWidth = c_width;
			l_map._mapHeight = c_height;
			Layout(l_map._tiles, c_width, c_height, l_floor, (x, y) => true);
			// A wall between tiles 2 and 3 of the bottom two rows.
			Layout(l_map._verticalWalls, c_width + 1, c_height, l_wall, (x, y) => x == 0 || x == c_width || (x == 3 && y < 2));
			Layout(l_map._horizontalWalls, c_width, c_height + 1, l_wall, (x, y) => y == 0 || y == c_height);
			LevelConfig l_config = l_mapObj.AddComponent<LevelConfig>();
			l_config._levelFlags = LevelFlags.Default;
			l_config._fuelConfig._initialFuel = 10;
			l_config._fuelConfig._fuelPrefab = l_fuel;
			l_config._fuelConfig._fuelTanks = new GrassCountConfig[] { new GrassCountConfig { _minGrass = 3, _maxGrass = 3 } };
			l_config._levelModeConfig._badGrassToDie = 0;
			l_config._levelModeConfig._mode = s_modes[l];
			l_config._levelModeConfig._time = 30.0f;
			l_config._levelModeConfig._lightChangeTime = 1.0f;
			l_config._playerConfig._normalSpeed = 3.0f;
			l_config._playerConfig._highSpeed = 4.5f;
			l_config._startEffect = Kit.Effect(l_mapObj, "StartEffect", "the level starts", 0.5f);
			l_config._powerUpConfig._liveTime = 30.0f;
			l_config._powerUpConfig._powerUps = PowerUpKinds();
			l_config._powerUpConfig._instantiationSpots = new Vector2i[] { new Vector2i(4, 2) };
			l_config._powerUpConfig._spotPrefab = l_spot;

			GameObject l_ground = Kit.Obj("Ground", l_mapObj);
			l_ground.layer = LayerMask.NameToLayer("Ground");
			BoxCollider l_box = l_ground.AddComponent<BoxCollider>();
			l_box.isTrigger = true;
			// one tile wider than the map all round, so taps just off the border land
			l_box.size = new Vector3(c_width * 1.1f + 2.2f, 1.0f, c_height * 1.1f + 2.2f);
			l_ground.transform.localPosition = new Vector3(c_width * 0.55f, -0.5f, c_height * 0.55f);

			for(int x = 0; x < c_width; ++x)
			{
				for(int y = 0; y < c_height; ++y)
				{
					GameObject l_grass = Kit.Obj("Grass", l_mapObj);
					l_grass.transform.localPosition = Center(x, y);
					l_grass.AddComponent<BoxCollider>().isTrigger = true;
					// Level 6's top row is bad grass.
					l_grass.AddComponent<Grass>()._bad = i_world == 1 && l == 6 && y == c_height - 1;
				}
			}
			if(l == 0)
			{
				GameObject l_flowers = Kit.Obj("Flowers", l_mapObj);
				l_flowers.transform.localPosition = Center(1, 0);
				l_flowers.AddComponent<BoxCollider>().isTrigger = true;
				l_flowers.AddComponent<Flowers>();
			}
			if(i_world == 1 && l == 8)
			{
				Rock(l_mapObj, "Rock");
			}
			if(i_world == 2 && l == 7)
			{
				// breaking the totem kills every ghost and stops their generators
				Rock(l_mapObj, "Totem").AddComponent<GhostTotem>()._destroyEffect = Kit.Effect(l_mapObj, "TotemFalls", "the totem falls", 0.3f);
			}
			// the last level of world 2 first offers what keys buy
			l_config._keysPanelEnable = i_world == 2 && l == 9;
			if(i_world == 2)
			{
				Monsters.Add(l, l_config);
				if(l == 6)
				{
					DoorsAndTeleports(l_mapObj, l_config);
				}
			}
			if(i_world == 1 && l == 7)
			{
				Tips(l_config);
			}
			if(i_world == 1 && l == 3)
			{
				SeeThroughTiles(l_map._tiles);
			}
			if(i_world == 1 && l == 5)
			{
				// a power-up appears after two grass
				l_config._powerUpConfig._instances = new PowerUpInstanceConfig[] { new PowerUpInstanceConfig { _minGrass = 2, _maxGrass = 2, _spotIndex = 0, _type = PowerUps.EPowerUp.Death } };
			}
		}
		return l_levels;
	}

	/// <summary>A door on tile (1,0) that the switch on tile (0,2) opens, and a teleport from above
	/// tile (2,3) to above tile (5,3).</summary>
	static void DoorsAndTeleports(GameObject i_map, LevelConfig i_config)
	{
		GameObject l_door = Kit.Obj("Door", i_map);
		l_door.transform.localPosition = Center(1, 0);
		l_door.AddComponent<LevelDoor>();
		i_config._doors = new DoorConfig[] { new DoorConfig { _id = 1, _tilePos = new Vector2i(1, 0), _isHorizontal = true } };
		GameObject l_switch = Kit.Prefab("Switch");
		l_switch.AddComponent<BoxCollider>().isTrigger = true;
		l_switch.AddComponent<LevelDoorSwitch>();
		i_config._switches = new DoorSwitchConfig[] { new DoorSwitchConfig { _tilePos = new Vector2i(0, 2), _doorId = 1, _action = DoorSwitchAction.Open, _prefab = l_switch } };
		GameObject l_teleport = Kit.Prefab("Teleport");
		// a thin gate in the wall: the player who arrives on the tile's centre stands clear of it
		BoxCollider l_gate = Kit.Obj("End", l_teleport).AddComponent<BoxCollider>();
		l_gate.isTrigger = true;
		l_gate.size = new Vector3(1.0f, 1.0f, 0.2f);
		l_teleport.transform.GetChild(0).gameObject.AddComponent<LevelTeleport>();
		i_config._teleports = new TeleportConfig[] { new TeleportConfig { _prefab = l_teleport, _originPos = new Vector2i(2, 3), _originWall = MovementDirection.Up, _targetPos = new Vector2i(5, 3), _targetWall = MovementDirection.Up } };
	}

	/// <summary>Tiles that turn see-through while the player stands on them: (1,0) hides, (2,0) swaps its
	/// material, (0,1) plays an effect, and (1,1) makes its right neighbour (2,1), which hides, see-through;
	/// a hedge on (0,2) blocks the way, and the tuft on (1,2) is thinned when the map locks.</summary>
	static void SeeThroughTiles(TileConfigMatrix i_tiles)
	{
		Tile(i_tiles, 1, 0, "HidingTile").AddComponent<MapTileTransparencyBasic>();
		i_tiles[2, 1] = i_tiles[1, 0];
		GameObject l_glass = Tile(i_tiles, 2, 0, "GlassTile");
		MapTileTransparencyMaterialChange l_materials = l_glass.AddComponent<MapTileTransparencyMaterialChange>();
		l_materials._normalMaterial = new Material { name = "solid" };
		l_materials._transparentMaterial = new Material { name = "see-through" };
		l_glass.renderer.sharedMaterial = l_materials._normalMaterial;
		GameObject l_fading = Tile(i_tiles, 0, 1, "FadingTile");
		MapTileTransparencyEffects l_effects = l_fading.AddComponent<MapTileTransparencyEffects>();
		l_effects._setTransparentEffect = Kit.Effect(l_fading, "FadeOut", "the tile fades out", 0.1f);
		l_effects._setSolidEffect = Kit.Effect(l_fading, "FadeIn", "the tile fades in", 0.1f);
		Tile(i_tiles, 1, 1, "ProxyTile").AddComponent<MapTileTransparencyProxy>();
		Tile(i_tiles, 0, 2, "Hedge").AddComponent<MapBlockingTile>();
		GameObject l_tuft = Tile(i_tiles, 1, 2, "Tuft");
		MapLockedActionGrass l_grass = l_tuft.AddComponent<MapLockedActionGrass>();
		l_grass._grassRoot = Kit.Obj("Leaves", l_tuft).transform;
		for(int i = 0; i < 8; ++i)
		{
			Kit.Obj("Leaf", l_grass._grassRoot.gameObject).tag = "Sample";
		}
		l_grass._minLeaves = 3;
		l_grass._maxLeaves = 5;
		// the tuft as drawn before the leaves are thinned
		l_grass._toDisable = Kit.Obj("FullTuft", l_tuft);
		l_grass._toDisable.tag = "Sample";
	}

	static GameObject Tile(TileConfigMatrix i_tiles, int i_x, int i_y, string i_name)
	{
		GameObject l_tile = Kit.Prefab(i_name);
		l_tile.tag = "Sample";
		l_tile.AddComponent<Renderer>();
		i_tiles[i_x, i_y] = new TileConfig { _prefab = l_tile };
		return l_tile;
	}

	/// <summary>A rock on tile (1,0) that only the second paid mower goes through, destroying it.</summary>
	static GameObject Rock(GameObject i_map, string i_name)
	{
		GameObject l_rock = Kit.Obj(i_name, i_map);
		l_rock.layer = LayerMask.NameToLayer("Removable");
		// what the twister meets it destroys
		l_rock.tag = "Enemy";
		l_rock.transform.localPosition = Center(1, 0);
		l_rock.AddComponent<BoxCollider>().isTrigger = true;
		l_rock.AddComponent<MapDestructibleTile>();
		return l_rock;
	}

	/// <summary>A dialogue before the level, a tip on tile (1,0), one once more than three grass are
	/// mowed, and a blocking tip after twelve seconds of play.</summary>
	static void Tips(LevelConfig i_config)
	{
		i_config._startComic = new ComicInGameStep[] {
			new ComicInGameStep { _character = ComicInGameStep.EChar.Gardener, _text = "comic-level-1", _time = 2.0f, _textColor = Color.white },
			new ComicInGameStep { _character = ComicInGameStep.EChar.Death, _text = "comic-level-2", _time = 2.0f, _textColor = Color.white } };
		i_config._inGameTips = new LevelTipConfig[] {
			new LevelTipConfig { _position = new Vector2i(1, 0), _tipId = "tip-flowers", _duration = 2.0f, _show = OnTriggerShowTip.EWhen.OncePerLevel, _trigger = new LevelTriggerConfig() },
			new LevelTipConfig { _tipId = "tip-mowed", _duration = 2.0f, _show = OnTriggerShowTip.EWhen.OnceInLifetime, _lockId = "tip.mowed",
				_trigger = new LevelTriggerConfig { _kind = LevelTriggerConfig.EKind.MowedGrassGreaterThan, _value = 3 } },
			new LevelTipConfig { _tipId = "tip-blocking", _isBlocking = true, _show = OnTriggerShowTip.EWhen.OncePerLevel,
				_trigger = new LevelTriggerConfig { _kind = LevelTriggerConfig.EKind.PlayingTime, _value = 12 } } };
	}

	/// <summary>What a combo of kills shows: a double, and three or more, each with its word.</summary>
	static void Combos(GameObject i_root)
	{
		int[][] l_ranges = { new[] { 2, 2 }, new[] { 3, 99 } };
		foreach(int[] l_range in l_ranges)
		{
			KillComboItem l_item = Kit.Add<KillComboItem>(i_root, "Combo" + l_range[0]);
			l_item._minKills = l_range[0];
			l_item._maxKills = l_range[1];
			l_item._enableEffect = Kit.Effect(l_item.gameObject, "Show", l_range[0] + " kills combo", 0.5f);
			DFXOnomatopeia l_word = l_item._enableEffect.transform.GetChild(0).gameObject.AddComponent<DFXOnomatopeia>();
			l_word._name = "combo";
			l_word._affects = DFXModifiesObject.Player;
		}
		i_root.AddComponent<KillComboEffects>();
	}

	/// <summary>A word: the object that faces the camera, a part that grows, and the panel that shows it.</summary>
	static Onomatopeia WordPrefab()
	{
		GameObject l_word = Kit.Prefab("Word");
		l_word.AddComponent<SmoothLookAt>();
		Kit.Obj("Panel", Kit.Obj("Scale", l_word)).AddComponent<Renderer>();
		return l_word.AddComponent<Onomatopeia>();
	}

	/// <summary>The centre of a tile, in the map's space.</summary>
	public static Vector3 Center(int i_x, int i_y)
	{
		return new Vector3((i_x + 0.5f) * 1.1f, 0.0f, (i_y + 0.5f) * 1.1f);
	}

	static PowerUpConfig[] PowerUpKinds()
	{
		return new PowerUpConfig[]
		{
			new PowerUpConfig { _type = PowerUps.EPowerUp.Death, _count = 1, _duration = 5.0f, _speedMod = 1.5f },
			new PowerUpConfig { _type = PowerUps.EPowerUp.Zombie, _count = 1, _duration = 5.0f, _speedMod = 1.0f },
			new PowerUpConfig { _type = PowerUps.EPowerUp.Armor, _count = 1, _duration = 20.0f },
			new PowerUpConfig { _type = PowerUps.EPowerUp.Coins, _count = 1, _value = 3 },
			new PowerUpConfig { _type = PowerUps.EPowerUp.Thumbtack, _count = 1, _value = 2, _duration = 4.0f },
			new PowerUpConfig { _type = PowerUps.EPowerUp.Twister, _count = 1, _duration = 3.0f }
		};
	}

	static GameObject FuelPrefab()
	{
		GameObject l_fuel = Kit.Prefab("Fuel");
		Fuel l_script = l_fuel.AddComponent<Fuel>();
		l_script._pickupDistance = 0.5f;
		l_script._bounceTime = 0.3f;
		Texts(l_fuel);
		return l_fuel;
	}

	/// <summary>The floating "+1" texts of a pickup.</summary>
	static void Texts(GameObject i_parent)
	{
		Text3DSpawn l_texts = Kit.Add<Text3DSpawn>(i_parent, "Texts");
		GameObject l_text = Kit.Prefab("FloatingText");
		l_text.AddComponent<TextMesh>();
		l_texts._hitTextTypes = new Text3D[] { l_text.AddComponent<Text3D>() };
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
		// the blocking tip waits for a tap anywhere
		BlockingTipEffect l_blocking = Kit.Obj("BlockingTip", i_root).AddComponent<BlockingTipEffect>();
		l_blocking._id = "tip-blocking";
		l_blocking._steps = new BlockingTipStep[] { new BlockingTipStep() };
		KeyPurchase(i_root);
	}

	/// <summary>What a level that enables it shows first to a player short of keys: a potion, fuel and
	/// the grass compass for keys, and three packs of keys; a tap elsewhere closes it.</summary>
	static void KeyPurchase(GameObject i_root)
	{
		GameObject l_panel = Kit.Obj("KeyPurchase", i_root);
		OfferPanel l_offers = Kit.Obj("Offers", l_panel).AddComponent<OfferPanel>();
		l_offers._items = Offers(l_offers.gameObject);
		l_offers._potionConfig = new OfferElementConfig { _iconName = "potion", _varToUpdate = GVars._nPotions_str, _nElements = 1, _priceInKeys = 2 };
		l_offers._fuelConfig = new OfferElementConfig { _iconName = "fuel", _varToUpdate = GVars._fuel_str, _nElements = 5, _priceInKeys = 1 };
		l_offers._compassConfig = new OfferElementConfig { _iconName = "compass", _varToUpdate = GVars._grassCompass_str, _priceInKeys = 3, _isBoolean = true };
		KeysPanel l_packs = Kit.Obj("Packs", l_panel).AddComponent<KeysPanel>();
		l_packs._items = Offers(l_packs.gameObject);
		l_packs._keysConfig1 = new KeyElementConfig { _index = 0 };
		l_packs._keysConfig2 = new KeyElementConfig { _index = 1 };
		l_packs._keysConfig3 = new KeyElementConfig { _index = 2 };
		BlockingTipEffect l_tip = Kit.Obj("KeyPurchaseTip", i_root).AddComponent<BlockingTipEffect>();
		l_tip._id = MoneyPrice.c_keyPurchasePanel;
		BlockingTipStep l_step = new BlockingTipStep { _preClickEffect = Kit.Effect(l_tip.gameObject, "Open", "the key purchase panel opens", 0.1f),
			_postClickEffect = Kit.Effect(l_tip.gameObject, "Close", "the key purchase panel closes", 0.1f) };
		foreach(DFXSequence l_effect in new DFXSequence[] { l_step._preClickEffect, l_step._postClickEffect })
		{
			// the panel alone: it hides the slots it does not fill
			Kit.Switch(l_effect, l_panel, l_effect == l_step._preClickEffect)._recursive = false;
			// they play while the tip pauses the game
			l_effect._ignoreTimeScale = true;
		}
		l_tip._steps = new BlockingTipStep[] { l_step };
	}

	/// <summary>Three slots of offers, each with its icon, number, price and buy button.</summary>
	static OfferPanelElement[] Offers(GameObject i_panel)
	{
		OfferPanelElement[] l_slots = new OfferPanelElement[3];
		for(int i = 0; i < 3; ++i)
		{
			GameObject l_slot = Kit.Obj("Slot" + (i + 1), i_panel);
			l_slots[i] = l_slot.AddComponent<OfferPanelElement>();
			l_slots[i]._icon = Kit.Sprite(l_slot, "Icon");
			l_slots[i]._numberLabel = Kit.Label(l_slot, "Number", "");
			l_slots[i]._priceLabel = Kit.Label(l_slot, "Price", "");
			Kit.Button(l_slot, "Buy", l_slot, "OnBuyClicked");
		}
		return l_slots;
	}

	static UIPanel ComicPanel(GameObject i_root, string i_name)
	{
		UIPanel l_panel = Kit.Add<UIPanel>(i_root, i_name);
		// the speakers' panels wait disabled until a dialogue shows them
		l_panel.enabled = false;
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
		Coin l_script = l_coin.AddComponent<Coin>();
		l_script._value = 1;
		l_script._pickupDistance = 0.6f;
		l_script._bounceTime = 0.3f;
		l_script._liveTime = 20.0f;
		l_script._flashingTime = 3.0f;
		Texts(l_coin);
		return l_coin;
	}

	static GameObject PowerUpPrefab()
	{
		GameObject l_power = Kit.Prefab("PowerUp");
		l_power.AddComponent<BoxCollider>().isTrigger = true;
		l_power.AddComponent<Rigidbody>().isKinematic = true;
		l_power.AddComponent<PowerUp>();
		GameObject l_turn = Kit.Obj("Turn", l_power);
		foreach(PowerUps.EPowerUp l_kind in System.Enum.GetValues(typeof(PowerUps.EPowerUp)))
		{
			Kit.Add<PowerUpVisualObject>(l_turn, l_kind.ToString())._powerUpKind = l_kind;
		}
		return l_power;
	}
}
