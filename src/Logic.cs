/*
 * Runs one level from load to result as a scene singleton, holding the level state that other
 * objects report into. LevelLoaded resets the GVars values, lighting and music and records the
 * level type, and LevelStart later reads that type to set up the timer, fuel and coins and to
 * enable input. Update advances the running time and the countdown, and GVars listeners turn zero
 * health or zero time into GameOver or LevelEnd. SowGrass and MowGrass track the grass that must
 * be cleared. LevelEnd records achievements in LockManager, pays coins, converts coins into keys
 * and unlocks later levels. Pausing is a bitmask of sources kept by SetPause.
 */
using UnityEngine;
using System.Collections.Generic;

public class Logic : Singleton<Logic> {
	
	/// <summary>
	/// Persisted "health" raised to at least cp_initialHealth, plus "health.extra"; LevelLoaded and
	/// PlayerEnable push it into GVars.
	/// </summary>
	public int _health;
	public GlobalsManager _varMngr;
	public LevelManager _levelManager;
	public Material _groundMaterial;
	
	public LightingConfig _lightConfig;
	
	/// <summary>
	/// Receives the count of good grass mowed since LevelStart and the position of the grass just
	/// mowed.
	/// </summary>
	public event System.Action <int, Vector3>	_onGrassMowed;
	public event System.Action <float>			_onRunningTimeChanged;
	
	/// <summary>
	/// Flags let several pause sources be active at once; SetPause adds and removes them with bit
	/// operations.
	/// </summary>
	[System.Flags]
	public enum FPauseSource {
		None		= 0,
		GamePause	= (1 << 0), 
		GameOver	= (1 << 1), 
		Twister		= (1 << 2), 
		HUD			= (1 << 3), 
		BlockTip	= (1 << 4)
	}
	
	private TiledMap			p_currentMap;
	private GVars				p_vars;
	private List <Grass>		p_grassList;
	private int					p_grassMowed;
	
	private readonly int		cp_initialHealth = 3;
	private DFXSequence			p_gameOverEffect;
	/// <summary>
	/// Last whole second that raised the low-time alert, so the alert fires once per second value.
	/// </summary>
	private int					p_lastTimeAlert;
	/// <summary>
	/// Seconds left in a TimeAttack level at or below which the HUD shows time running low.
	/// </summary>
	public  int					_timeLowAlert = 20;
	
	private FPauseSource		p_paused;
	
	private float				p_realRunningTime;
	
	private int					p_levelCoins;
	private int					p_completeCoins;
	private int					p_timeCoins;
	private int					p_killsCoins;
	
	private bool				p_levelFirstTime;
	private bool				p_timeAchievement;
	private bool				p_timeFirstTime;
	private bool				p_killsAchievement;
	private bool				p_killsFirstTime;
	
	/// <summary>
	/// Persisted coins and keys read in LevelEnd before the conversion updates them, so the HUD can
	/// show the before values.
	/// </summary>
	private int					p_initialCoins;
	private int					p_initialKeys;
	
	/// <summary>
	/// Cleared when time runs out in TimeAttack and passed to ShowGameOver.
	/// </summary>
	private bool				p_continueAllowed;
	/// <summary>
	/// Fade direction applied by Update: -1 fades out, 1 fades in, 0 does nothing.
	/// </summary>
	private int					p_fadeMusic;
	/// <summary>
	/// Volume captured in Awake; upper bound for fades and the level FadeMusic(0) restores.
	/// </summary>
	private float				p_initialVolume;
	
	private LevelModeConfig.ELevelType	p_levelType;
	private LevelConfig					p_curLevelCfg;
	
	public float _runningTime {
		get { return p_realRunningTime; }
		// Every assignment notifies listeners, including the reset to 0 in LevelStart.
		private set {
			p_realRunningTime = value;
			if(_onRunningTimeChanged != null)
				_onRunningTimeChanged(p_realRunningTime);
		}
	}
	
	public TiledMap CurrentMap {
		get { return p_currentMap; }
	}
	
	public override void Awake () {
		base.Awake();
		
		p_initialVolume = audio.volume;
		p_vars = GVars.Instance;
		if (p_vars == null)
			Debug.LogError ("Gvars not found!");
		
		if (_varMngr == null)
			_varMngr = p_vars._manager;
		
		if (_levelManager == null)
			_levelManager = (LevelManager)FindObjectOfType (typeof(LevelManager));
		
		p_grassMowed = 0;
		p_paused = FPauseSource.None;
		p_grassList = new List<Grass> ();
		// The stored value is raised to the minimum, but the extra health is added only to the
		// local value. For example, stored 1 with extra 2 stores 3 and gives _health 5.
		_health = LockManager.Instance ["health"];
		
		if (_health < cp_initialHealth) {
			LockManager.Instance ["health"] = cp_initialHealth;
			_health = cp_initialHealth;
		}
		
		_health += LockManager.Instance ["health.extra"];
		
	}
	
	// Use this for initialization
	void Start () {
		_varMngr.Listen (GVars._health_str, OnHealthChange);
	}
	
	// Update is called once per frame
	void Update () {
		float dt = Time.deltaTime;
		// Lighting updates every frame, even while paused.
		Lighting.Update (dt);
		// Time advances only when the game is unpaused (dt > 0), a level is running and player
		// movement is enabled.
		if (dt > 0f && p_vars._levelRunning &&
			PacManMovement.Instance.enabled) {
			_runningTime += dt;
			// A negative time, such as the -1 from LevelLoaded, means the level has no timer.
			if (p_vars._time >= 0) {
				float time = p_vars._time - dt;
				// Clamped at 0 so OnTimeChange sees exactly 0 and can end the level.
				if (time < 0f) {
					time = 0f;
				}
				_varMngr.Set (GVars._time_str, time);
			}
		}
		if (p_fadeMusic != 0) {
			dt = UTime.DeltaTime;
			// The volume moves by p_initialVolume per unit of UTime.DeltaTime. With an initial
			// volume of 0.8, a step of 0.1 and fading out, it goes from 0.8 to 0.72. When clamping
			// changes v, a bound was reached and the fade stops.
			float v = audio.volume + p_fadeMusic * dt * p_initialVolume;
			audio.volume = Mathf.Clamp (v, 0f, p_initialVolume);
			if (v != audio.volume) {
				p_fadeMusic = 0;
			}
		}
	}
	
	/// <summary>
	/// Once set, GameOver plays this effect and shows the game-over screen only when the effect
	/// stops.
	/// </summary>
	public void DelayGameOver (DFXSequence i_effect) {
		p_gameOverEffect = i_effect;
		if(i_effect != null)
			i_effect._onStopCallback += OnPlayerFinishDying;
	}
	
	
	public void MusicRestart () {
		audio.Stop ();
		audio.mute = false;
		// Restores the initial volume and cancels any fade before playing from the start.
		FadeMusic (0);
		audio.Play ();
	}
	
	public void MusicMute () {
		audio.mute = true;
	}
	
	public void MusicRestore () {
		audio.mute = false;
		FadeMusic (1);
	}
	
	public void FadeMusic (int i_direction) {
		p_fadeMusic = i_direction;
		if (i_direction == 0) {
			audio.volume = p_initialVolume;
		}
	}
	
	private void OnPlayerFinishDying (DFXSequence i_effect) {
		DoGameOver ();
	}
	
	
	/// <summary>
	/// Reads the health from GVars rather than from the arguments; any value of 0 or less fails the
	/// level.
	/// </summary>
	private void OnHealthChange (object i_newVal, object i_by) {
		
		if (p_vars._health <= 0) {
			LevelStats.Instance.NewEvent ("fail:life");
			GameOver ();
		}
		
	}
	
	private void OnTimeChange (object i_newVal, object i_by) {
		
		if(p_levelType == LevelModeConfig.ELevelType.TimeAttack) {
			int time = (int)p_vars._time;
			// The cast drops fractions, so with a threshold of 20 the alert fires at 20, 19, and
			// so on, once each.
			if(time <= _timeLowAlert && time != p_lastTimeAlert) {
				HUDLogic.Instance.SetTimeRunningLow = true;
				p_lastTimeAlert = time;
			}
		}
		
		// When time runs out, TimeAttack fails with no continue allowed and TimeSurvive counts as
		// a win. Neither happens while the player is in god mode.
		if(p_vars._time <= 0f && !PacManMovement.Instance.IsGod) {
			if(p_levelType == LevelModeConfig.ELevelType.TimeAttack) {
				HUDLogic.Instance.SetTimeRunningLow = false;
				LevelStats.Instance.NewEvent ("fail:time");
				p_continueAllowed = false;
				GameOver ();
			} else if(p_levelType == LevelModeConfig.ELevelType.TimeSurvive) {
				LevelEnd ();
			}
		}
	}
	
	public void LevelLoaded (LevelConfig i_lvlCfg, TiledMap i_map) {
		
		HUDLogic hud = HUDLogic.Instance;
		
		p_curLevelCfg = i_lvlCfg;
		p_currentMap = i_map;
		
		// Input stays off until LevelStart.
		JoystickControl.Instance.EnableSet (false);
		hud.ButtonsEnableSet (false);
		
		if(_groundMaterial != null)
			_groundMaterial.color = p_curLevelCfg._levelModeConfig._groundColor;
		
		// LevelStart reads this, so LevelLoaded must run first.
		p_levelType = p_curLevelCfg._levelModeConfig._mode;
		
		Lighting.ConfigSet (
			p_curLevelCfg._levelModeConfig._ambientColor,
			p_curLevelCfg._levelModeConfig._lightColor,
			p_curLevelCfg._levelModeConfig._lightDarkLevel,
			p_curLevelCfg._levelModeConfig._playerLightIntensity,
			_lightConfig
		);
		if(p_levelType == LevelModeConfig.ELevelType.Dark) {
			Lighting.TurnOffInSecs (p_curLevelCfg._levelModeConfig._lightChangeTime);
		} else {
			Lighting.TurnOnInSecs (p_curLevelCfg._levelModeConfig._lightChangeTime);
		}
		
		hud.BadGrassEnableSet (false);
		
		// Removing the listener before setting -1 keeps the reset from reaching OnTimeChange, and
		// LevelStart registers it again only for timed modes.
		_varMngr.Unlisten (GVars._time_str, OnTimeChange);
		
		_varMngr.Set (GVars._time_str, -1.0f);
		hud.TimeEnableSet (false);
		
		_varMngr.Set (GVars._health_str, _health);
		
		_varMngr.Set (GVars._fuel_str, 0);
		
		_varMngr.Set (GVars._coins_str, 0);
		
		// Each compass is on when its shop upgrade count is above zero.
		_varMngr.Set (GVars._grassCompass_str, LockManager.Instance ["shop.upgrades.compass.grass"] > 0);
		_varMngr.Set (GVars._powerUpCompass_str, LockManager.Instance ["shop.upgrades.compass.power"] > 0);
		
		_varMngr.Set (GVars._monstersAlive_str, 0);
		_varMngr.Set (GVars._nPotionsBought_str, 0);
		_varMngr.Set (GVars._nPotions_str, 0);
		audio.Stop ();
		FadeMusic (0);
		audio.Play ();
		LevelStats.Instance.LevelSet ();
	}
	
	public void LevelStart (LevelConfig i_lvlCfg, TiledMap i_map) {
		HUDLogic hud = HUDLogic.Instance;
		
		p_curLevelCfg = i_lvlCfg;
		p_currentMap = i_map;
		
		_runningTime = 0f;
		p_continueAllowed = true;
		
		p_levelFirstTime = false;
		p_timeAchievement = false;
		p_timeFirstTime = false;
		p_killsAchievement = false;
		p_killsFirstTime = false;
		
		if(p_levelType == LevelModeConfig.ELevelType.TimeAttack || p_levelType == LevelModeConfig.ELevelType.TimeSurvive) {
			_varMngr.Set (GVars._time_str, p_curLevelCfg._levelModeConfig._time);
			_varMngr.Listen (GVars._time_str, OnTimeChange);
			hud.TimeEnableSet (true);
		}
		int badGrassToDie = p_curLevelCfg._levelModeConfig._badGrassToDie;
		hud.BadGrassEnableSet (badGrassToDie > 0);
		_varMngr.Set (GVars._badGrass_str, badGrassToDie);
		
		p_grassMowed = 0;
		_varMngr.Set (GVars._fuel_str, p_curLevelCfg._fuelConfig._initialFuel);
		// The level begins with the persisted coins, and LevelEnd adds its bonus on top of them.
		_varMngr.Set (GVars._coins_str, LockManager.Instance ["coins"]);
		
		JoystickControl.Instance.EnableSet (true);
		hud.ButtonsEnableSet (true);
		
		hud.SetTimeRunningLow = false;
		
		LevelStats.Instance.NewEvent ("start");
		
		// Set last, so Update starts counting only after setup.
		GVars.Instance._levelRunning = true;
	}
	
	
	private void GameOver () {
		FadeMusic (-1);
		JoystickControl.Instance.EnableSet (false);
		HUDLogic.Instance.ButtonsEnableSet (false);
		// PlayerDisable clears _levelRunning, which stops the timer in Update.
		PlayerDisable ();
		if (p_gameOverEffect != null) {
			p_gameOverEffect.Play ();
		} else {
			// With no effect registered, the game-over screen appears at once.
			DoGameOver ();
		}
	}
	
	private void DoGameOver () {
		Debug.Log ("GAME OVER");
		HUDLogic.Instance.ShowGameOver (p_continueAllowed);
		// The GameOver pause source is cleared by Raise, LevelRestart and DoLevelExit.
		SetPause (true, FPauseSource.GameOver);
	}

	public void PlayerEnable () {
		_varMngr.Set (GVars._health_str, _health);
		GVars.Instance._levelRunning = true;
		LawnMowerController.Instance._mayBeActive = true;
		PlayerAnim.Instance.Disabled = false;
		PacManMovement pm = PacManMovement.Instance;
		// Re-snaps the player onto its current tile before movement resumes.
		pm.TilePosSet (pm.TileCoord);
		pm._Layer = "Player";
		pm.enabled = true;
		JoystickControl.Instance.EnableSet (true);
		HUDLogic.Instance.ButtonsEnableSet (true);
		FadeMusic (0);
	}
	
	public void PlayerDisable () {
		
		PowerUp.Disable ();
		GVars.Instance._levelRunning = false;
		PowerUps.Instance.Abort ();
		LawnMowerController.Instance._mayBeActive = false;
		PlayerAnim.Instance.Disabled = true;
		PacManMovement pm = PacManMovement.Instance;
		pm.enabled = false;
		// Lets the objects on the map react to the level stopping; they are not required to handle
		// it.
		pm.GetTiledMap.BroadcastMessage ("LevelDisabled", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Continues after game over by reviving the player and resetting the bad grass counter.
	/// </summary>
	public void Raise () {
		FadeMusic (-1);
		int badGrass;
		GameObject player = GameObject.FindWithTag ("Player");
		PlayerDamage pd = player.GetComponent <PlayerDamage> ();
		pd.Raise ();
		
		badGrass = GVars.Instance._badGrassToDie;
		// When the GVars count is 0, it is refilled with min(config, 1). A config of 5 gives 1,
		// and a config of 0 stays 0, matching LevelStart, which enables the counter only when it
		// is above 0.
		if (badGrass == 0) {
			badGrass = Mathf.Min (p_curLevelCfg._levelModeConfig._badGrassToDie, 1);
		}
		_varMngr.Set (GVars._badGrass_str, badGrass);
		SetPause (false, FPauseSource.GameOver);
	}
	
	public void LevelRestart () {
		LevelStats.Instance.NewEvent ("restart", false);
		// The player is disabled before the reload, and the GameOver pause is lifted afterwards.
		PlayerDisable();
		_levelManager.ReloadLevel ();
		SetPause (false, FPauseSource.GameOver);
	}
	
	public void LevelNext () {
		int curLevel = LevelManager.Instance.GetCurrentLevel;
		
		// Returns to the menu after the last listed level, the last ordinary level of the world,
		// or a special level.
		if (curLevel == LevelManager.Instance._levelsByName.Length - 1 ||
			curLevel >= ISC.s_worldLastOrdinaryLevel ||
			ISC.Instance._isSpecialLevel) {
			DoLevelExit ();
		} else {
			// Clears the old level's grass so it does not count in the next level.
			p_grassList.Clear();
			_levelManager.NextLevel ();
		}
	}
	
	public void LevelExit () {
		LevelStats.Instance.NewEvent ("menu", false);
		DoLevelExit ();
	}
	
	public void DoLevelExit () {
		// Lifts only the GameOver source; time resumes only if no other source is active.
		SetPause (false, FPauseSource.GameOver);
		ISC isc = ISC.Instance;
		if(isc != null)
			isc.LevelLoad (0);
	}
	
	/// <summary>
	/// Linear scan by squared distance, which keeps the same ordering without a square root.
	/// Returns null for an empty list, and on ties the earlier grass is kept.
	/// </summary>
	public Grass GrassNearestTo (Transform i_from) {
		float d;
		float dmin = 0.0f;
		Grass gmin = null;
		Vector3 pfrom = i_from.position;
		
		foreach(Grass g in p_grassList) {
			if(gmin == null) {
				gmin = g;
				dmin = (g.transform.position - pfrom).sqrMagnitude;
				continue;
			}
			
			d = (g.transform.position - pfrom).sqrMagnitude;
			if(d < dmin) {
				dmin = d;
				gmin = g;
			}
		}
		
		return gmin;
	}
	
	public void SowGrass (Grass i_grass) {
		// Bad grass is never tracked, and duplicates are ignored so _grassCount counts each grass
		// once.
		if(!i_grass._bad && !p_grassList.Contains(i_grass)) {
			p_grassList.Add (i_grass);
			p_vars._grassCount++;
		}
	}
	
	public void MowGrass (Grass i_grass) {
		if (i_grass != null) {
			if(i_grass._bad) {
				// Going through the manager fires OnHealthChange, which ends the game at 0. The
				// spines reaction plays only when the player survives the hit.
				int health = GVars.Instance._health-1;
				LevelStats.Instance.NewEvent ("hit-by:badGrass");
				_varMngr.Set (GVars._health_str, health);
				if(health > 0) {
					Singleton <PacManMovement, SingletonStandardPolicy>.Instance.SpinesHurt ();
				}
			} else if(p_grassList.Contains (i_grass)) {
				p_grassList.Remove (i_grass);
				p_vars._grassCount--;
				p_grassMowed++;
				if(_onGrassMowed != null)
					_onGrassMowed (p_grassMowed, i_grass.transform.position);
				// TimeSurvive ends only on the timer. Other modes end when either the count or the
				// list reaches zero.
				if(p_levelType != LevelModeConfig.ELevelType.TimeSurvive) {
					if(p_vars._grassCount <= 0 || p_grassList.Count == 0) {
						LevelEnd ();
					}
				}
			}
		}
		
	}
	
	public void FuelPickUp (Fuel i_pickedFuel) {
		LevelStats.Instance.NewEvent ("fuel");
		_varMngr.Set (GVars._fuel_str, p_vars._fuel + 1);
	}
	
	public void CoinPickUp (Coin i_pickedCoin) {
		LevelStats.Instance.NewEvent ("coins:taken", i_pickedCoin._value);
		_varMngr.Set (GVars._coins_str, p_vars._coins + i_pickedCoin._value);
	}
	
	private void LevelEnd () {
		LockManager locks = LockManager.Instance;
		
		int levelOrdinal = LevelManager.Instance.GetCurrentLevel;
		int worldOrdinal = Application.loadedLevel-1;
		// Scene index 1 is world 0. For example, scene 2 and level 3 give world 1, overall level
		// 13 and the key "lock.level.1.3".
		int overallLevel = worldOrdinal * 10 + levelOrdinal;
		
		string lckprefix = "lock.level." + (worldOrdinal).ToString ();
		string lvlpostfix = lckprefix + "." + (levelOrdinal).ToString (); 
		
		FadeMusic (-1);
		
		JoystickControl.Instance.EnableSet (false);
		HUDLogic.Instance.ButtonsEnableSet (false);

		PlayerDisable ();

		LevelStats.Instance.NewEvent ("complete", _runningTime);
		LevelStats.Instance.Flush ();
		
		LevelAchievement (locks, lvlpostfix + ".completed", ref p_levelFirstTime);
		
		// TimeSurvive always earns the time achievement, because reaching the end means surviving
		// the timer; other modes must finish within _achievementTime.
		if(p_curLevelCfg._levelModeConfig._mode == LevelModeConfig.ELevelType.TimeSurvive ||
				_runningTime <= p_curLevelCfg._levelModeConfig._achievementTime) {
			LevelStats.Instance.NewEvent ("achieve:time");
			p_timeAchievement = true;
			LevelAchievement (locks, lvlpostfix + ".time", ref p_timeFirstTime);
		}
		
		// Holds unless some generator fails its check, so a map with no generators earns it.
		p_killsAchievement = true;
		foreach(MonsterGenerator mg in p_currentMap.GetComponentsInChildren <MonsterGenerator>()) {
			if(!mg.KillAchievementCheck ()) {
				p_killsAchievement = false;
				break;
			}
		}
		if(p_killsAchievement) {
			LevelStats.Instance.NewEvent ("achieve:kills");
			LevelAchievement (locks, lvlpostfix + ".kills", ref p_killsFirstTime);
		}
		
		int cash = GVars.Instance._coins;
		// 50 ( initial )
		// + 5 per level
		// levelCoins gained when completed first time
		p_levelCoins = 50 + 5*(overallLevel+1);
		// 100% levelCoins gained first time this level is completed
		p_completeCoins = p_levelFirstTime ? p_levelCoins : 0;
		// 110% levelCoins gained first time only if time limit is respected
		p_timeCoins = p_timeFirstTime ? Mathf.RoundToInt (p_levelCoins*1.1f) : 0;
		// 120% levelCoins gained first time Only if monster kill limit is respected
		p_killsCoins = p_killsFirstTime ? Mathf.RoundToInt (p_levelCoins*1.2f) : 0;
		// Total gained
		int totalCoinBonus = p_levelCoins+p_completeCoins+p_timeCoins+p_killsCoins;
		cash += totalCoinBonus;
		LevelStats.Instance.NewEvent (p_levelFirstTime ? "coins:bonus:first" : "coins:bonus:other", totalCoinBonus);
		
		GVars.Instance._manager.Set (GVars._coins_str, cash);
		
		p_initialCoins = locks["coins"];
		p_initialKeys  = locks[MoneyPrice.c_keysLockName];
		
		int conversionRate = ISC.Instance._keyConversionRate;
		int keysToAdd = 0;
		// Converts whole keys and leaves the remainder as coins. For example, 1250 coins at a rate
		// of 500 give 2 keys and 250 coins.
		while(cash >= conversionRate) {
			cash -= conversionRate;
			keysToAdd ++;
		}
		LevelStats.Instance.NewEvent ("keys:converted", keysToAdd);
		
		locks [MoneyPrice.c_keysLockName] += keysToAdd;
		locks ["coins"] = cash;
		
		// SE NÃO FOR UMA FASE ESPECIAL
		if (!ISC.Instance._isSpecialLevel) {
			cash = locks[MoneyPrice.c_keysLockName];
			
			// Each first-time achievement adds one key and counts toward the world totals.
			if(p_levelFirstTime) {
				locks [lckprefix+".total"] ++;
				cash ++;
			}
			if(p_timeFirstTime) {
				locks [lckprefix+".total"] ++;
				locks [lckprefix+".time"] ++;
				cash ++;
				if(locks [lckprefix+".time"] >= 10) {
				}
			}
			if(p_killsFirstTime) {
				locks [lckprefix+".total"] ++;
				locks [lckprefix+".kills"] ++;
				cash ++;
				if(locks [lckprefix+".kills"] >= 10) {
				}
			}
			if(locks [lckprefix+".total"] >= 30) {
			}
			
			locks [MoneyPrice.c_keysLockName] = cash;
			
			// The world lock holds the level count plus one and is never lowered. Finishing level
			// 3 raises it to at least 5.
			levelOrdinal ++;
			if (levelOrdinal <= ISC.s_worldLastOrdinaryLevel) {
				if(locks [lckprefix] < levelOrdinal + 1) {
					locks [lckprefix] = levelOrdinal + 1;
				}
			} else {
				// Past the last ordinary level, and outside demo mode, the first level of the next
				// world is unlocked.
				if(locks ["demo"] == 0) {
					worldOrdinal ++;
					lckprefix = "lock.level." + (worldOrdinal).ToString ();
					if(locks [lckprefix] < 1) {
						locks [lckprefix] = 1;
					}
				}
			}
		} else {
			// Special levels give only the first-time keys, with no world totals or unlocks.
			cash = locks[MoneyPrice.c_keysLockName];
			
			if(p_levelFirstTime) {
				cash ++;
			}
			if(p_timeFirstTime) {
				cash ++;
			}
			if(p_killsFirstTime) {
				cash ++;
			}
			locks [MoneyPrice.c_keysLockName] = cash;
		}
		
		Debug.Log ("LEVEL ENDED");
		if (p_curLevelCfg._endEffect != null) {
			// The end screen waits for the effect; LevelEndFinished unsubscribes so it runs only
			// once.
			p_curLevelCfg._endEffect._onStopCallback += LevelEndFinished;
			p_curLevelCfg._endEffect.Play ();
		} else {
			ShowEndComic ();
		}
	}

	/// <summary>
	/// Sets the flag only when the lock was still below 1. LevelStart clears the flags, so they
	/// describe this completion only.
	/// </summary>
	private void LevelAchievement (LockManager io_locks, string i_achievement, ref bool io_firstTime) {
		if (io_locks [i_achievement] < 1) {
			io_firstTime = true;
			io_locks [i_achievement] = 1;
		}
	}
	
	private void LevelEndFinished (DFXSequence i_seq) {
		i_seq._onStopCallback -= LevelEndFinished;
		ShowEndComic ();
	}
	
	private void ShowEndComic () {
		ShowLevelEnd ();
	}
	
	private void ShowLevelEnd () {
		FadeMusic (1);
		HUDLogic.Instance.ShowSuccess (
			true,
			p_timeAchievement,
			p_killsAchievement,
			p_levelFirstTime,
			p_timeFirstTime,
			p_killsFirstTime,
			p_completeCoins,
			p_timeCoins,
			p_killsCoins,
			p_levelCoins,
			Mathf.CeilToInt (_runningTime),
			Mathf.FloorToInt (p_curLevelCfg._levelModeConfig._achievementTime),
			p_initialCoins,
			p_initialKeys
		);
	}
	
	public void SetPause (bool i_value, FPauseSource i_source) {
		if (i_value) {
			Time.timeScale = 0f;
			// Any pause source stops time at once.
			p_paused |= i_source;
		} else {
			print (" Unpause Before " + p_paused);
			// Removes only this source; time resumes only when no source is left.
			p_paused &= ~i_source;
			print (" Unpause After " + p_paused);
			if(p_paused == FPauseSource.None) {
				Time.timeScale = 1f;
			}
		}
		
		// When Twister is the only source, time runs slowed instead of stopped, even right after a
		// pause request.
		if (p_paused == FPauseSource.Twister) {
			Time.timeScale = 0.15f;
		}
		
		// These are exact comparisons, so touch is ignored only when exactly one of these sources
		// is active.
		if (p_paused == FPauseSource.GameOver || p_paused == FPauseSource.GamePause ||
				p_paused == FPauseSource.HUD ||  p_paused == FPauseSource.BlockTip) {
			MouseFallThrough.SetIgnoreTouch (true);
		} else {
			MouseFallThrough.SetIgnoreTouch (false);
		}
	}
	
	private void OnApplicationPause (bool i_paused) {
		// When the app resumes while the game is unpaused and a level is running, the pause menu
		// opens.
		if (!i_paused && Time.timeScale > 0) {
			if (GVars.Instance._levelRunning) {
				HUDLogic.Instance.ShowPause ();
			}
		}
	}
}
