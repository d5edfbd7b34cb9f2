/*
 * Keeps the levels as TiledMap children of one object and shows one at a time. Awake sorts the
 * maps by name when no list is assigned. It then loads a level requested before Awake ran,
 * prepares a level-select window, or loads the level named by _activeLevelName or, failing that,
 * the one at _activeLevelNumber. LoadLevel records the index in ISC and here, then starts a
 * coroutine that reparents and disables the player, deactivates the other maps, activates this
 * map's Ground children, and generates the map and its LevelConfig. NextLevel, ReloadLevel and
 * UnloadLevel act on the current map.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Orders maps by name with string.CompareTo; for example, Level10 sorts before Level2.
/// </summary>
public class CompareMap : IComparer {
	public int Compare(object a, object b)
	{
		return (((TiledMap)a).name).CompareTo(((TiledMap)b).name);
	}
}


public class LevelManager : Singleton<LevelManager> {

	public bool _guiSelector;
	public string _activeLevelName;
	public int _activeLevelNumber;

	public TiledMap[] _levelsByNumber;
	public TiledMap[] _levelsByName;

	public int GetCurrentLevel{get{return p_currentLoadedLevel;}}
	System.Collections.ArrayList p_list;

	
	bool p_initialized = false;
	int p_levelToLoadAfterInit;
	bool p_loadAfterInit = false;

	TiledMap p_currentLoadedMap;
	int p_currentLoadedLevel;

	Vector2i p_res;
	Vector2i p_windowSize;
	Rect p_windowRect;
	Matrix4x4 p_guiMatrix;

	Vector2 p_scroll;

	public GUISkin _guiSkin;
	static int guiDepth = 0;

	
	
	public override void Awake()
	{
		base.Awake();
		
		// Only when the assigned list is empty does it collect the active TiledMap children and
		// sort them; an assigned list keeps its order.
		if(_levelsByName == null || _levelsByName.Length == 0)
		{
			System.Collections.IComparer comparer = new CompareMap();
			_levelsByName = GetComponentsInChildren<TiledMap>();
			p_list = new System.Collections.ArrayList(_levelsByName);
			p_list.Sort(comparer);
			_levelsByName = (TiledMap[])p_list.ToArray(typeof(TiledMap));
		}


		p_initialized = true;
		// Replays a LoadLevel call that was queued before the level list existed.
		if(p_loadAfterInit)
		{
			LoadLevel(p_levelToLoadAfterInit);
			this.enabled = false;
		}
		else
		if(_guiSelector && !p_loadAfterInit)
		{
			// We need this just to draw the GUI
			p_res = new Vector2i(1024, 768);
			p_windowSize = new Vector2i(500, 600);
			p_windowRect = new Rect((p_res.x - p_windowSize.x) / 2, (p_res.y - p_windowSize.y) / 2, p_windowSize.x, p_windowSize.y);
			p_guiMatrix = CommonUtils.GUIMatrixCalc(p_res.x, p_res.y, true);
		}
		else
		{
			int t_level = -1;
			for(int i = 0; i < _levelsByName.Length; i++)
			{
				if(_levelsByName[i].name.Equals(_activeLevelName))
				{
					t_level = i;
					break;
				}
			}
			
			if(t_level >= 0)
			{
				print ("Loading Level name " + _levelsByName[t_level].name);
				LoadLevel(t_level);
			}
			else
			if(_activeLevelNumber < _levelsByNumber.Length)
			{
				print ("Loading Level # " + _activeLevelNumber);
				// Loaded through its index, so the current level is the one shown.
				LoadLevel(System.Array.IndexOf(_levelsByName, _levelsByNumber[_activeLevelNumber]));
			}
			
			this.enabled = false;
		}
	}



	public void LoadLevel(int i_level)
	{
		// Before Awake the index is only queued; a second early call overwrites the first.
		if(p_initialized)
		{
			Singleton<ISC, SingletonPersistentPolicy>.Instance.CurrentLevel = i_level;
			p_currentLoadedLevel = i_level;
			// The index refers to _levelsByName, so it must lie within that array.
			LoadLevelMap(_levelsByName[i_level]);
			this.enabled = false;
		}
		else
		{
			p_levelToLoadAfterInit = i_level;
			p_loadAfterInit = true;
		}
	}

	void LoadLevelMap(TiledMap i_map)
	{
		i_map.gameObject.active = true;
		StartCoroutine(Co_LoadLevelMap(i_map));
	}

	IEnumerator Co_LoadLevelMap(TiledMap i_map)
	{
		var t_pControl = Singleton<PacManMovement, SingletonStandardPolicy>.Instance;
		var t_player = t_pControl.gameObject;

		// The player is parented under the map, with animation, collider and movement disabled
		// while the map is built.
		t_player.transform.parent = i_map.transform;
		Singleton<PlayerAnim, SingletonStandardPolicy>.Instance.Disabled = true;
		t_pControl.collider.enabled = false;
		t_pControl.enabled = false;

		foreach(Transform t_child in transform)
		{
			// Every other map is deactivated with all its descendants; inside the chosen map only
			// children on the Ground layer are activated recursively.
			if(t_child.GetComponent<TiledMap>() != i_map)
			{
				t_child.gameObject.SetActiveRecursively(false);
				continue;
			}
			
			foreach(Transform t_ground in t_child.transform)
			{
				if(t_ground.gameObject.layer == LayerMask.NameToLayer("Ground"))
				{
					t_ground.gameObject.SetActiveRecursively(true);
				}
			}
		}

		p_currentLoadedMap = i_map;
		var t_config = i_map.GetComponent<LevelConfig>();
		i_map.Generate();
		// The map generates first, then one frame end passes before LevelConfig.Generate runs as a
		// nested coroutine that this one waits for.
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine(t_config.Generate(i_map));
	}

	public void UnloadLevel()
	{
		var t_config = p_currentLoadedMap.GetComponent<LevelConfig>();
		t_config.Destroy();
		p_currentLoadedMap.Destroy();
		Singleton<PacManMovement, SingletonStandardPolicy>.Instance.enabled = false;
	}

	public void ReloadLevel()
	{
		UnloadLevel();
		LoadLevelMap(p_currentLoadedMap);
	}

	public void NextLevel()
	{
		// On the last index the same map is reloaded instead of wrapping to the first.
		if(p_currentLoadedLevel == _levelsByName.Length - 1)
		{
			ReloadLevel();
		}
		else
		{
			UnloadLevel();
			LoadLevel(p_currentLoadedLevel + 1);
		}
	}

	
	void OnGUI()
	{
		if(!_guiSelector)
		{
			return;
		}
		
		GUI.depth = guiDepth;
		GUI.skin = _guiSkin;
		GUI.matrix = p_guiMatrix;
		
		GUILayout.Window(0, p_windowRect, DrawWindow, "Selecciona un nivel");
	}

	void DrawWindow(int i_id)
	{
		p_scroll = GUILayout.BeginScrollView(p_scroll);
		// t_index follows the foreach order of _levelsByName, so each button loads the matching
		// index.
		int t_index = 0;
		foreach(TiledMap t_map in _levelsByName)
		{
			if(GUILayout.Button(t_map.name, GUILayout.MinHeight(100.0f)))
			{
				LoadLevel(t_index);
				this.enabled = false;
			}
			
			t_index++;
		}
		
		GUILayout.EndScrollView();
	}
}
