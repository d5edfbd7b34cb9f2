/*
 * Persistent singleton holding global settings and the selected world and level, which also routes
 * scene loads. SceneLevelLoad and LevelLoad record a pending in-scene level and ask LevelLoader to
 * load a Unity scene asynchronously. When that scene has loaded, OnLevelWasLoaded hands the
 * pending level to LevelManager. On becoming the instance it seeds default lock values once,
 * refreshes the demo flag, and subscribes to achievement completion so that finishing an
 * achievement advances its parent achievement.
 */
using UnityEngine;

public class ISC : Singleton<ISC, SingletonPersistentPolicy>
{
	/// <summary>
	/// The default of -1 handed to Application.targetFrameRate means the platform's default frame
	/// rate.
	/// </summary>
	public int _targetFrameRate = -1;
	public bool _demoBuild;

	public int _coinConversionRate = 100;
	public int _keyConversionRate = 150;

	public int _auxiliaryLevel = 1;
	public int[] _conflictingLevels;
	public int _menuLevel;


	public int _currentWorld;

	int p_sceneLevel;

	public static readonly int s_worldLastOrdinaryLevel = 9;

	public int _currentLevel;
	public int CurrentLevel
	{
		get
		{
			return _currentLevel;
		}
		set
		{
			_currentLevel = value;
			// Levels above 9 count as special; for example, 10 sets _isSpecialLevel to true and 9
			// leaves it false.
			_isSpecialLevel = _currentLevel > s_worldLastOrdinaryLevel;
		}
	}

	public bool _isSpecialLevel;



	public override void Awake ()
	{
		base.Awake ();

		p_sceneLevel = -1;

		Application.targetFrameRate = _targetFrameRate;

		// Runs the load handler for the scene already open, so the social check also covers the
		// first scene; p_sceneLevel was just set to -1, so no level is passed to LevelManager
		// here.
		OnLevelWasLoaded(Application.loadedLevel);
	}



	public void Update()
	{
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
	}


	public void OnLevelWasLoaded(int i_level)
	{
		// Only the registered instance reacts, so a duplicate in a newly loaded scene triggers no
		// second check or level load.
		if(this == Singleton<ISC, SingletonPersistentPolicy>.Instance)
		{
			Singleton<SocialWrapper, SingletonPersistentPolicy>.Instance.Check();

			var t_aspectRadio = 0.0f;
			Renderer[] t_renderers = FindObjectsOfType(typeof(Renderer)) as Renderer[];
			foreach(var t_renderer in t_renderers)
			{
				if(t_renderer.sharedMaterial != null)
				{
					var t_mainTexture = t_renderer.sharedMaterial.mainTexture;
					if (t_mainTexture != null)
					{
						t_aspectRadio = t_mainTexture.width;
					}
				}
			}

			// -1 means no pending level; resetting it after use keeps a later scene load from
			// loading the same level again.
			if(p_sceneLevel >= 0)
			{
				Singleton<LevelManager, SingletonStandardPolicy>.Instance.LoadLevel(p_sceneLevel);
				p_sceneLevel = -1;
			}
		}
	}



	public void SceneLevelLoad(int i_level, int i_sceneLevel)
	{
		_currentWorld = i_level;
		_currentLevel = i_sceneLevel;
		_isSpecialLevel = i_sceneLevel >= 10;

		p_sceneLevel = -1;
		if(i_level == 1 && i_sceneLevel == 0)		// World 1 Level 0 is the Comic
		{
			Singleton<LevelLoader, SingletonPersistentPolicy>.Instance.Load("comic");
		}
		else
		{
			LevelLoad(i_level, i_sceneLevel);
		}
	}



	public void LevelLoad(int i_level)
	{
		LevelLoad(i_level, -1);
	}
	public void LevelLoad(int i_level, int i_sceneLevel)
	{
		// Stored before the load starts so that OnLevelWasLoaded in the new scene can pick it up.
		p_sceneLevel = i_sceneLevel;

		Singleton<LevelLoader, SingletonPersistentPolicy>.Instance.Load(i_level);
	}



	protected override void OnDoubleInstanceDetected()
	{
		Destroy(this);
	}

	protected override void OnSetAsSingletonInstance()
	{
		// Inicializando locks
		var t_lockManager = Singleton<LockManager, SingletonPersistentPolicy>.Instance;
		// Defaults are written only while lock.initialized is 0, so saved progress survives later
		// starts.
		if(t_lockManager["lock.initialized"] == 0)
		{
			t_lockManager["settings.tapToGo"] = 0;
			t_lockManager["settings.controlSet"] = 1;
			t_lockManager["settings.audio.enabled"] = 1;
			t_lockManager["settings.audio.volume"] = 256;
			t_lockManager["coins"] = 100;
			t_lockManager["shop.consumibles.continues"] = 1;
			t_lockManager["lock.level.0"] = 1;

			t_lockManager["lock.initialized"] = 1;
		}
		// The demo build keeps the next world shut (Logic); set on every start, so the full game opens it.
		t_lockManager["demo"] = _demoBuild ? 1 : 0;
		// Whenever settings.tapToGo changes, the control set is forced back to 1.
		t_lockManager.Listen("settings.tapToGo", (s,i) => {
			Singleton<LockManager, SingletonPersistentPolicy>.Instance["settings.controlSet"] = 1;
		});

		Singleton<SocialWrapper, SingletonPersistentPolicy>.Instance._onAchievementComplete += OnAchievementCompleted;
	}

	void OnAchievementCompleted(SocialAchievement i_achievement)
	{
		var t_sw = Singleton<SocialWrapper, SingletonPersistentPolicy>.Instance;

		var t_id = i_achievement._id;
		// Walks up the dotted id: for a.b.c it tries a.b, then a, adds one progress to the first
		// ancestor found in the achievement table and stops; an id without a dot changes nothing.
		int t_find = t_id.LastIndexOf ('.');
		while(t_find >= 0)
		{
			t_id = t_id.Remove(t_find);
			
			if(t_sw._achievementTable.ContainsKey(t_id))
			{
				t_sw.AchievmentProgressAdd(t_id, 1);
				break;
			}

			t_find = t_id.LastIndexOf ('.');
		}
	}
}
