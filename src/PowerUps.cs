/*
 * Singleton that spawns power-ups and runs the timer of the active one. ConfigSet copies the
 * level's power-up table and rolls a trigger for each scheduled instance. The grass-mowed and
 * running-time events then call Generate for matching rows, which picks a config, instantiates the
 * prefab and decrements its stock. StartPower, called by PowerUp when an item is taken, counts the
 * duration down in five HUD steps and ends with PowerUp.Disable.
 */
using UnityEngine;
using System;
using System.Linq;

[Serializable]
public class PowerUpConfig
{
	public PowerUps.EPowerUp _type;
	public int _count;
	public int _value;
	public float _duration;
	public float _speedMod;
}

public class PowerUps : Singleton<PowerUps>
{
	public enum EPowerUp
	{
		Zombie,
		Death,
		Coins,
		Thumbtack,
		Twister,
		Armor,
		Any
	}
	
	public float _itemLiveTime;
	
	public PowerUpConfig[] _powerUps;
	
	public GameObject _prefab;
	
	public override void Awake()
	{
		base.Awake();

		p_length = 0;
		p_initialLength = 0;
		p_hud = HUDLogic.Instance;
		p_abort = false;

		enabled = false;

		Logic.Instance._onGrassMowed += OnGrassMowed;
		Logic.Instance._onRunningTimeChanged += OnTimeChanged;
	}

	public void ConfigSet(LevelConfig i_levelCfg, PowerUpGeneratorConfig i_config, TiledMap i_map)
	{
		p_levelConfig = i_levelCfg;
		p_config = i_config;
		p_map = i_map;

		_itemLiveTime = p_config._liveTime;

		// Copies keep decrements of _count away from the source config; only entries with stock
		// are kept, packed at the front.
		_powerUps = new PowerUpConfig[p_config._powerUps.Length];

		p_length = 0;
		foreach (PowerUpConfig p in p_config._powerUps)
		{
			if (p._count > 0)
			{
				PowerUpConfig c = new PowerUpConfig();

				c._count = p._count;
				c._duration = p._duration;
				c._speedMod = p._speedMod;
				c._type = p._type;
				c._value = p._value;

				_powerUps[p_length++] = c;
			}
		}

		p_initialLength = p_length;

		if (p_length > 0)
		{
			p_instanceExec = new int[p_config._instances.Length,3];

			for (int i = 0, c = p_config._instances.Length; i < c; ++i)
			{
				PowerUpInstanceConfig d = p_config._instances[i];
				
				// The same rounded, clamped normal roll used for the fuel threshold, here with a
				// float mean and spread.
				int r = Mathf.RoundToInt(CommonUtils.RandomNormal((d._maxGrass+d._minGrass)/2f, (d._maxGrass-d._minGrass)/4f));
				r = Mathf.Clamp(r, d._minGrass, d._maxGrass);
				
				// Column 0 holds the trigger: a positive grass count, or for time-controlled rows
				// the negated second, with a roll of 0 moved to -1 (second 1). Columns 1 and 2
				// hold the spot index and type.
				p_instanceExec[i,0] = d._timeControlled ? (r == 0) ? -1 : -r : r;
				p_instanceExec[i,1] = d._spotIndex;
				p_instanceExec[i,2] = (int)d._type;
			}
		}

		Debug.Log("PowerUps Types: "+p_length);
	}

	public void Generate()
	{
		Generate(GameObject.FindWithTag("Player").transform.position, EPowerUp.Any);
	}

	public void Generate(int i_spotIndex, EPowerUp i_type)
	{
		int idx;
		string stealRouteName = null;

		if (p_config._instantiationSpots.Length > 0)
		{
			idx = i_spotIndex;
			// A negative spot index picks a random spot, and an index past the end spawns nothing.
			if (idx < 0)
			{
				idx = UnityEngine.Random.Range(0, p_config._instantiationSpots.Length);
			}
			
			if (idx < p_config._instantiationSpots.Length)
			{
				if (p_config._stealerRouteNames != null && idx < p_config._stealerRouteNames.Length)
				{
					stealRouteName = p_config._stealerRouteNames[idx];
				}

				Generate(p_map.Tile2World(p_config._instantiationSpots[idx]), i_type, stealRouteName, true);
			}
		}
	}

	public void Generate(Vector3 i_position, EPowerUp i_type)
	{
		// Draws from the full configured table and never decrements stock.
		Generate(i_position, i_type, null, false);
	}

	public void Generate(Vector3 i_position, EPowerUp i_type, string i_stealRouteName, bool i_decrement)
	{
		int typeIdx = -1;
		int count = i_decrement ? p_length : p_config._powerUps.Length;
		PowerUpConfig[] table = i_decrement ? _powerUps : p_config._powerUps;

		if (count < 1)
		{
			Debug.Log("No more powerUps");
			return;
		}

		if (i_type == EPowerUp.Any)
		{
			// Any picks uniformly among live entries; a specific type takes the first match.
			typeIdx = UnityEngine.Random.Range(0, count);
		}
		else
		{
			for (int i=0; i<count; ++i)
			{
				if (table[i]._type == i_type)
				{
					typeIdx = i;
					break;
				}
			}
		}

		if (typeIdx != -1)
		{
			PowerUpConfig elem = table[typeIdx];
			switch (elem._type)
			{
			case EPowerUp.Zombie:
			case EPowerUp.Death:
			case EPowerUp.Coins:
			case EPowerUp.Thumbtack:
			case EPowerUp.Twister:
			case EPowerUp.Armor:
			{
				LevelStats.Instance.NewEvent("powerups:"+elem._type.ToString(), 1, false);
				LevelStats.Instance.NewEvent("powerup:"+elem._type.ToString(), true);

                PowerUp pu = ((GameObject)Instantiate(_prefab, i_position, Quaternion.identity)).GetComponent<PowerUp>();

				pu.ConfigSet(elem, _itemLiveTime, p_levelConfig.RouteGet(i_stealRouteName));
				
				if (i_decrement)
				{
					--elem._count;
					
					if (elem._count <= 0)
					{
						// The spent entry is swapped with the last live one and the live length
						// shrinks, so [A, B, C] with B spent becomes [A, C, B] with length 2.
						_powerUps[typeIdx] = _powerUps[p_length-1];
						_powerUps[p_length-1] = elem;
						--p_length;
					}
				}
			} break;
			}
		}
		else
		{
			Debug.Log("PowerUp type not found");
		}
	}

	public void StartPower(EPowerUp i_type, float i_duration)
	{
		if (i_duration > 0)
		{
			p_hud.SetPowerup(i_type);
			
			// Twister time runs on UTime; the others use Time.deltaTime and stop while player
			// movement is disabled.
			p_useUTime = i_type == EPowerUp.Twister;
			
			p_onCounter = i_duration;
			p_onTime = i_duration;
			// Five steps split the duration: 10 s gives boundaries at 8, 6, 4, 2 and 0, and the
			// last one calls FinishPower.
			p_onNextStep = p_onTime - p_onTime/cp_steps;
			p_onStep = 0;
			p_abort = false;
			
			enabled = true;
		}
	}

	void FinishPower()
	{
		PowerUp.Disable();
		
		p_hud.SetPowerup(false);
		
		enabled = false;
	}

	public void Abort()
	{
		// Takes effect on the next Update, and only while time remains.
		p_abort = true;
	}

	void Update()
	{
		if (p_onCounter <= 0)
		{
			return;
		}
		
		if (p_abort)
		{
			FinishPower();
			
			return;
		}

		float dt = p_useUTime ? UTime.DeltaTime : PacManMovement.Instance.enabled ? Time.deltaTime : 0;
		
		p_onCounter -= dt;
		
		if (p_onCounter <= p_onNextStep)
		{
			p_onStep++;
			
			if (p_onStep >= cp_steps)
			{
				FinishPower();
			}
			else
			{
				p_onNextStep = p_onTime - (p_onStep+1)*p_onTime/cp_steps;
				
				p_hud.SetPowerup(true, p_onStep);
			}
		}

		if (p_onCounter <= 0)
		{
			FinishPower();
		}
	}

	void OnGrassMowed(int i_count, Vector3 i_position)
	{
		if (p_instanceExec != null)
		{
			for (int i = 0, c = p_instanceExec.GetLength(0); i < c; ++i)
			{
				// Each row whose trigger equals the reported grass count spawns at its spot with
				// its type.
				if (p_instanceExec[i, 0] == i_count)
				{
					Generate(p_instanceExec[i, 1], (EPowerUp)p_instanceExec[i, 2]);
				}
			}
		}
	}

	void OnTimeChanged(float i_runningTime)
	{
		// Works in whole seconds; a row fires when its negated trigger matches, then is zeroed so
		// later seconds cannot match it.
		int runningTime = Mathf.FloorToInt(i_runningTime);

		if (p_instanceExec != null)
		{
			for (int i = 0, c = p_instanceExec.GetLength(0); i < c; ++i)
			{
				if (p_instanceExec[i, 0] == -runningTime)
				{
					p_instanceExec[i, 0] = 0;

					Generate(p_instanceExec[i, 1], (EPowerUp)p_instanceExec[i, 2]);
				}
			}
		}
	}

	int p_length;
	
	int p_initialLength;
	
	HUDLogic p_hud;
	bool p_useUTime;
	float p_onCounter;
	float p_onNextStep;
	float p_onTime;
	int p_onStep;
	
	TiledMap p_map;
	PowerUpGeneratorConfig p_config;
	LevelConfig p_levelConfig;

	int[,] p_instanceExec;
	
	bool p_abort;
	
	readonly int cp_steps = 5;
}
