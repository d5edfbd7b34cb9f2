/*
 * Holds one level's serialized setup and builds it on a TiledMap. Generate runs as a coroutine: it
 * points Current at this config, links teleports, hooks up existing doors, and places switches,
 * monster generators, fuel tanks and tips under grouping objects. It then sets up power-ups and
 * plays the start comic, start effect and movement load before starting the level. Doors are
 * stored by id so switches can reach them through DoorSwitchAction, and routes are indexed by name
 * on first use. LevelFlags holds per-level options, filled with defaults when missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DoorConfig
{
    public int _id;
    /// <summary>
    /// Produces a label such as "3 (4, 7, v)" for id 3 at tile (4,7) with _isHorizontal true.
    /// "&lt;)" marks the other orientation.
    /// </summary>
    public string _name { get { return _id + " (" + _tilePos.x + ", " + _tilePos.y + ", " + (_isHorizontal ? "v)" : "<)"); } }
    public Vector2i _tilePos;
    public bool _isHorizontal;
    public bool _openOnStart;
}

[Serializable]
public class DoorSwitchConfig
{
    public Vector2i _tilePos;
    /// <summary>
    /// Id of the door that this switch acts on through LevelConfig.DoorSwitchAction.
    /// </summary>
    public int _doorId;
    public DoorSwitchAction _action;
    public GameObject _prefab;
    public float _reactivationTime;
}

[Serializable]
public class FuelGeneratorConfig
{
  /// <summary>
  /// Written to the fuel global when the level is generated.
  /// </summary>
  public int _initialFuel;

  public GameObject _fuelPrefab;

  /// <summary>
  /// One fuel tank is spawned per entry, seeded with that entry's grass range.
  /// </summary>
  public GrassCountConfig[] _fuelTanks;
}

[Serializable]
public class GrassCountConfig
{
  public int _minGrass;
  public int _maxGrass;
}

[Serializable]
public class KeyElementConfig
{
  public string _iconName;
  public int _index;
}

public class LevelConfig : MonoBehaviour
{
  /// <summary>
  /// Set at the start of Generate. OnDestroy clears it only if it still points to this object.
  /// </summary>
  public static LevelConfig Current{ get; private set; }

  public DFXSequence _startEffect;
  public DFXSequence _postLoadEffect;
  public DFXSequence _endEffect;

  public DoorConfig[] _doors;
  public DoorSwitchConfig[] _switches;
  public TeleportConfig[] _teleports;
  public RouteConfig[] _routes;
  public MonsterGeneratorConfig[] _monsters;
  public FuelGeneratorConfig _fuelConfig;
  public PowerUpGeneratorConfig _powerUpConfig;
  public PlayerConfig _playerConfig;
	public LevelModeConfig _levelModeConfig;
  public LevelFlags _levelFlags;
  public ComicInGameStep[] _startComic;
  public ComicInGameStep[] _endComic;
  public string _tip;

	public LevelTipConfig[] _inGameTips;

	void Start()
	{
		enabled = false;
	}

  void OnDestroy()
  {
    if(Current == this)
    {
      Current = null;
    }
  }

  /// <summary>
  /// The map objects are built without yielding. The coroutine then yields on the start effect and
  /// on movement loading, waits for the start comic running alongside them, and only then calls
  /// LevelStart. If i_map is null, map building is skipped, but the power-up setup and the later
  /// steps still run with it.
  /// </summary>
  public IEnumerator Generate(TiledMap i_map)
  {
    Current = this;

    if(i_map != null)
    {
      Singleton<PersoManager>.Instance.LevelInit();

      // teleports
      p_teleports = new GameObject("Teleports");
      p_teleports.transform.parent = i_map.transform;
      Transform teleportsTransform = p_teleports.transform;
      // Each config makes a linked pair: each end is configured with the other as its partner. The
      // prefab must hold a LevelTeleport.
      foreach(TeleportConfig portal in _teleports)
      {
        if(portal._prefab != null)
        {
          GameObject goLeft = Instantiate(portal._prefab) as GameObject;
          GameObject goRight = Instantiate(portal._prefab) as GameObject;
          LevelTeleport tLeft = goLeft.GetComponentInChildren<LevelTeleport>();
          LevelTeleport tRight = goRight.GetComponentInChildren<LevelTeleport>();
          if(tLeft != null && tRight != null)
          {
            tLeft.ConfigSet(i_map, portal._originPos, portal._originWall, tRight, teleportsTransform);
            tRight.ConfigSet(i_map, portal._targetPos, portal._targetWall, tLeft, teleportsTransform);
          }
        }
      }

      // doors
      p_doors = new Dictionary<int,LevelDoor>();
      // Doors are not spawned here. Doors already in the map, inactive ones included, are matched
      // to _doors by tile and orientation.
      foreach(LevelDoor door in i_map.GetComponentsInChildren<LevelDoor>(true))
      {
        DoorConfigSet(i_map, door);
      }

      //buttons
      p_buttons = new GameObject("Buttons");
      p_buttons.transform.parent = i_map.transform;
      Transform buttonsTransform = p_buttons.transform;
      foreach(DoorSwitchConfig sw in _switches)
      {
        if(sw._prefab != null)
        {
          GameObject go = Instantiate(sw._prefab) as GameObject;
          // The switch is wired only when PlaceObject returns false, the same test used below for
          // generators and tips.
          if(!i_map.PlaceObject(go, sw._tilePos, buttonsTransform))
          {
            LevelDoorSwitch but = go.GetComponentInChildren<LevelDoorSwitch>();
            if (but != null)
            {
              but._config = sw;
              but._map = i_map;
              but._levelConfig = this;
            }
          }
        }
      }

      // generators
      p_generators = new GameObject("Generators");
      p_generators.transform.parent = i_map.transform;
      Transform generatorsTransform = p_generators.transform;
      foreach(MonsterGeneratorConfig m in _monsters)
      {
        if(m._monster != null)
        {
          // Registers the monster type and its alive cap with PersoManager before the generator
          // object exists.
          Singleton<PersoManager>.Instance.AvailableAdd(m._monster, m._maxAliveMonsters);
          GameObject go = new GameObject("Generator");
          if(!i_map.PlaceObject(go, m._tilePos, generatorsTransform))
          {
            MonsterGenerator gen = go.AddComponent<MonsterGenerator>();
            gen._config = m;
            gen._map = i_map;
            gen._levelConfig = this;
          }
        }
      }

      // Fuel
      if (_fuelConfig != null)
      {
				// The fuel global is set even when no tank prefab is given.
				Singleton<GVars>.Instance._manager.Set(GVars._fuel_str, _fuelConfig._initialFuel);
				// _fuelTanks must be non-null whenever _fuelConfig exists, since its Length is
				// read directly.
				if(_fuelConfig._fuelPrefab != null && _fuelConfig._fuelTanks.Length > 0)
				{
					p_fuels = new GameObject("Fuels");
					Transform fuelTransform = p_fuels.transform;
					fuelTransform.parent = i_map.transform;
	        foreach(GrassCountConfig f in _fuelConfig._fuelTanks)
	        {
						GameObject go = Instantiate(_fuelConfig._fuelPrefab) as GameObject;
						go.transform.parent = fuelTransform;
						Fuel fuel = go.GetComponent<Fuel>();
						if(fuel != null)
						{
							// The tank's grass range is copied before Seed runs on it.
							fuel._config._minGrass = f._minGrass;
							fuel._config._maxGrass = f._maxGrass;
							fuel.Seed();
						}
	        }
				}
      }

			//tips
			if (_inGameTips != null && _inGameTips.Length > 0)
			{
				p_tips = new GameObject("Tips");
				Transform tipsTransform = p_tips.transform;
				tipsTransform.parent = i_map.transform;
				foreach (LevelTipConfig tip in _inGameTips)
				{
					string goName;
					// The name only labels the object: tips without a trigger show their position,
					// the rest show the trigger's condition.
					if(tip._trigger._kind == LevelTriggerConfig.EKind.None)
					{
						goName = "Tip at (" + tip._position.x + "," + tip._position.y + ")";
					}
					else
					{
						goName = "Tip when " + tip._trigger.Condition;
					}

					GameObject go = new GameObject(goName);
					if(!i_map.PlaceObject(go, tip._position, tipsTransform))
					{
						go.layer = LayerMask.NameToLayer("Interactuable");
						go.AddComponent<BoxCollider>();
						// Off until the fields are set: OnEnable reads _show and _lockId.
						go.SetActiveRecursively(false);
						OnTriggerShowTip script;
						if(tip._isBlocking)
						{
							script = go.AddComponent<OnTriggerShowBlockingTip>();
						}
						else
						{
							script = go.AddComponent<OnTriggerShowTip>();
						}

						script._tipId = tip._tipId;
						script._isImportant = tip._isImportant;
						script._tipDuration = tip._duration;
						script._show = tip._show;
						script._lockId = tip._lockId;
            // A shop-button tip tweens "ShopButton"; any other tip tweens its own tag.
            script._shopButtonEffect = tip._shopButtonEffect ? "ShopButton" : tip._tagToBeTweened;
            script._trigger = tip._trigger;
						go.SetActiveRecursively(true);
					}
				}
			}
    }

    // Runs whether or not i_map was null.
    Singleton<PowerUps>.Instance.ConfigSet(this, _powerUpConfig, i_map);
    GameObject spotPrefab = _powerUpConfig._spotPrefab;
    if(spotPrefab != null)
    {
      foreach(Vector2i spot in _powerUpConfig._instantiationSpots)
      {
        GameObject spawn = Instantiate(spotPrefab) as GameObject;
        i_map.PlaceLevelObject(spawn, spot);
      }
    }

		Singleton<Logic>.Instance.LevelLoaded(this, i_map);

    // Zero means no tip was shown; HideTip receives the value either way.
    int tipId = 0;
    if(_tip != null && _tip.Length > 0)
    {
      tipId = Singleton<ComicInGame>.Instance.ShowTip(GLang.TextGet(_tip), false);
    }

    // Started before the other yields so the comic plays alongside the start effect and movement
    // loading; the wait for it comes afterwards.
    Coroutine comic = StartCoroutine(StartComicShow());

		if(_startEffect != null)
		{
			yield return StartCoroutine(_startEffect.PlayRoutine());
		}

    yield return StartCoroutine(Singleton<PacManMovement>.Instance.LevelLoaded(i_map, this));

    yield return comic;

    Singleton<ComicInGame>.Instance.HideTip(tipId);

		Singleton<Logic>.Instance.LevelStart(this, i_map);
    // After LevelStart, which sets the level's fuel, so that what the panel sells is held.
    LockManager locks = Singleton<LockManager, SingletonPersistentPolicy>.Instance;
    // Shows the key panel only when the stored key count is below MoneyPrice.GetNumKeys(1), and
    // waits for the panel to finish before movement starts.
    if(locks[MoneyPrice.c_keysLockName] < MoneyPrice.GetNumKeys(1))
    {
      yield return StartCoroutine(Co_KeyPurchasePanelShow());
    }
    Singleton<PacManMovement>.Instance.LevelStart(i_map, this);

		if(_postLoadEffect != null)
		{
			_postLoadEffect.Play();
		}
  }

	/// <summary>
	/// Removes only the grouping objects this config created; doors belong to the map and are left
	/// in place.
	/// </summary>
	public void Destroy()
	{
		DestroyImmediate(p_buttons);
		DestroyImmediate(p_teleports);
		DestroyImmediate(p_generators);
		DestroyImmediate(p_fuels);
		DestroyImmediate(p_tips);
	}

  /// <summary>
  /// A null patrol or an unknown route leaves the patrol unchanged. The patrol is given the route's
  /// own point array.
  /// </summary>
  public void RouteAssign(EnemyPatrol i_patrol, string i_routeName)
  {
    RoutesInit();
    if(i_patrol != null && p_routes.ContainsKey(i_routeName))
    {
      RouteConfig route = p_routes[i_routeName];
      i_patrol._patrolPoints = route._points;
    }
  }

  /// <summary>
  /// Returns null for a null, empty or unknown name.
  /// </summary>
  public Vector2i[] RouteGet(string i_routeName)
  {
    Vector2i[] res = null;

    RoutesInit();
    if (!string.IsNullOrEmpty(i_routeName) && p_routes.ContainsKey(i_routeName))
    {
      RouteConfig route = p_routes[i_routeName];
      res = route._points;
    }

    return res;
  }

  /// <summary>
  /// Built once, on first use, and later edits to _routes are not picked up. When two routes share
  /// a name, the first one wins.
  /// </summary>
  void RoutesInit()
  {
    if (p_routes == null)
    {
      p_routes = new Dictionary<string, RouteConfig>();
      foreach(RouteConfig route in _routes)
      {
        if (!p_routes.ContainsKey(route._name))
        {
          p_routes.Add(route._name, route);
        }
      }
    }
  }

  /// <summary>
  /// A switch whose door id was never stored does nothing.
  /// </summary>
  public void DoorSwitchAction(DoorSwitchConfig i_switch)
  {
    if(p_doors.ContainsKey(i_switch._doorId))
    {
      p_doors[i_switch._doorId].OnSwitchAction(i_switch._action);
    }
  }

  void DoorConfigSet(TiledMap i_map, LevelDoor i_door)
  {
    // A y rotation of 0 or 180 counts as horizontal, anything else as the other orientation. The
    // first _doors entry with the same tile and orientation configures the door, and unmatched
    // doors are not stored.
    Vector2i tilePos = i_map.World2Tile(i_door.transform.position);
    float angle = i_door.transform.localEulerAngles.y;
    bool isHorizontal = Mathf.Approximately(angle, 0.0f) || Mathf.Approximately(angle, 180.0f);
    foreach(DoorConfig door in _doors)
    {
      if(door._tilePos.Equals(tilePos) && door._isHorizontal == isHorizontal)
      {
        i_door.ConfigSet(door);
        p_doors.Add(door._id, i_door);
        break;
      }
    }
  }

  IEnumerator StartComicShow()
  {
    // Without a start comic, this only waits one frame.
    if(_startComic != null && _startComic.Length > 0)
    {
      p_startComicFinished = false;
      ComicInGame comic = Singleton<ComicInGame>.Instance;
      comic.Launch(_startComic);
      // The flag is set from the comic's completion callback, and the loop checks it once per
      // frame.
      comic._onCompleteCallback += () => p_startComicFinished = true;
      while(!p_startComicFinished)
      {
        yield return null;
      }
    }
    yield return null;
  }

  IEnumerator Co_KeyPurchasePanelShow()
  {
    // If _keysPanelEnable is false, or no panel exists under that id, the level starts without
    // waiting.
    if(_keysPanelEnable)
    {
      BlockingTipEffect tip = BlockingTipEffect.FindById(MoneyPrice.c_keyPurchasePanel);
      if (tip != null)
      {
        tip.Play(true);
        while( tip.isRunning() )
        {
          yield return null;
        }
      }
    }
  }

  public bool _keysPanelEnable;

  Dictionary<int, LevelDoor> p_doors;
  GameObject p_buttons;

  Dictionary<string, RouteConfig> p_routes;

  GameObject p_teleports;

  GameObject p_generators;

  GameObject p_fuels;

	GameObject p_tips;

  bool p_startComicFinished;
}

[Serializable]
public class LevelFlag
{
  public string _name;
  public bool _value;
}

[Serializable]
public class LevelFlags
{
  /// <summary>
  /// Each read builds a new instance filled with the eleven defaults.
  /// </summary>
  public static LevelFlags Default{ get{ LevelFlags flags = new LevelFlags(); flags.DefaultsSet(); return flags; } }

  public List<LevelFlag> _flags;

  /// <summary>
  /// Names of the flags whose value is true. The indexer's getter reads only this list.
  /// </summary>
  public List<string> _activeFlags;

  /// <summary>
  /// Unknown names read as false, and setting them does nothing. Setting a known flag keeps
  /// _activeFlags in step with its _value.
  /// </summary>
  public bool this[string i_flag]
  {
    get
    {
      bool res = false;
      Check();
      res = _activeFlags.Contains(i_flag);
      return res;
    }
    set
    {
      Check();
      foreach(LevelFlag flag in _flags)
      {
        if (flag._name.Equals(i_flag))
        {
          flag._value = value;
          if (_activeFlags.Contains(i_flag) != value)
          {
            if (value)
            {
              _activeFlags.Add(i_flag);
            }
            else
            {
              _activeFlags.Remove(i_flag);
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Returns true and resets to defaults when either list is missing or fewer than 11 flags are
  /// stored, and custom values are lost. For example, a saved list of 10 flags is replaced by the
  /// 11 defaults.
  /// </summary>
  public bool Check()
  {
    bool badFormat = false;
    if (_activeFlags == null || _flags == null || _flags.Count < 11)
    {
      DefaultsSet();
      badFormat = true;
    }
    return badFormat;
  }

  void DefaultsSet()
  {
    if (_flags == null)
    {
      _flags = new List<LevelFlag>();
    }

    if (_activeFlags == null)
    {
      _activeFlags = new List<string>();
    }

    // Clearing both lists drops any earlier flags and values.
    _flags.Clear();
    _activeFlags.Clear();
    DefaultFlagSet("usage.mower.1", true);
    DefaultFlagSet("usage.mower.2", true);
    DefaultFlagSet("shop.fuel", true);
    DefaultFlagSet("shop.potion.life", true);
    DefaultFlagSet("shop.power.zombie", true);
    DefaultFlagSet("shop.power.armor", true);
    DefaultFlagSet("shop.power.twister", true);
    DefaultFlagSet("shop.power.thumbtack", true);
    DefaultFlagSet("shop.power.death", true);
    DefaultFlagSet("shop.compass.grass", true);
    DefaultFlagSet("shop.compass.power-up", true);
  }

  void DefaultFlagSet(string i_flag, bool i_value)
  {
    LevelFlag flag = new LevelFlag();
    flag._name = i_flag;
    flag._value = i_value;
    _flags.Add(flag);
    if(i_value)
    {
      _activeFlags.Add(i_flag);
    }
  }
}
