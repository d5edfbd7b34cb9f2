/*
 * Spawns a limited stock of monsters onto one map tile, one at a time, on a timer that only counts
 * down while the level is running. Update counts down p_timeLeft. When it runs out and fewer than
 * the alive cap are out, Update creates an instance, places it, and copies rotation, speed and
 * per-type settings from _config onto whichever enemy components the instance carries. Kill and
 * respawn events from each spawned EnemyBase come back here to adjust the local counts and the
 * shared global alive count. Losing the configured tile, reported by the map's event, stops
 * spawning for good.
 */
using UnityEngine;

public class MonsterGenerator : MonoBehaviour
{
	[HideInInspector]
	public MonsterGeneratorConfig	_config;

	[HideInInspector]
	public TiledMap					_map;

	[HideInInspector]
	public LevelConfig				_levelConfig;

	/// <summary>
	/// Monsters still to spawn. Spawning disables itself when this reaches zero, and respawns can
	/// raise it again.
	/// </summary>
	private int        				p_monstersLeft;
	/// <summary>
	/// Spawned monsters still alive. Every change is matched by the same change to the global alive
	/// count, except the increment on spawn, which is paired with a global +1.
	/// </summary>
	private int		   				p_monstersAlive;
	private float					p_timeLeft;
	/// <summary>
	/// Set once a spawned instance is configured as a rabbit. It decides whether Destroyed removes
	/// live monsters from the global count.
	/// </summary>
	private bool					p_isRabbit;
	/// <summary>
	/// Once set, respawning monsters are no longer returned to the stock.
	/// </summary>
	private bool					p_destroyed;
	
	private void Start()
	{
		// With no monster prefab or an empty stock the generator never runs, and in those cases it
		// never subscribes to tile destruction.
		if (_config._monster == null)
		{
			enabled = false;
			return;
		}

		p_isRabbit			= false;
		p_monstersAlive		= 0;
		p_monstersLeft 		= _config._availableMonsters;
		p_timeLeft			= _config._initialSpawnTime;

		if (p_monstersLeft <= 0)
		{
			enabled = false;
			return;
		}

		if (_map != null)
			_map._onTileDestroyed += OnTileDestroyed;
	}

	private void OnDestroy()
	{
		if (_map != null)
			_map._onTileDestroyed -= OnTileDestroyed;
	}

	private void Update()
	{
		if (!enabled)
			return;

		if (!GVars.Instance._levelRunning)
			return;

		p_timeLeft -= Time.deltaTime;

		if (p_timeLeft <= 0.0f)
		{
			if (p_monstersAlive < _config._maxAliveMonsters && p_monstersLeft > 0)
			{
				p_monstersLeft --;
				p_monstersAlive ++;

				GVars.Instance._manager.Set(GVars._monstersAlive_str, GVars.Instance._monstersAlive + 1);

				// Update stops running here, and OnEnemyRespawn can turn it back on when stock
				// returns.
				if (p_monstersLeft == 0)
					enabled = false;

				GameObject monsterInst = PersoManager.Instance.InstanceCreate(_config._monster);

				_map.PlaceLevelObject(monsterInst, _config._tilePos);
				// Map and tile are sent by message, so any component with MapSet or TileSet
				// receives them, and an instance without such receivers raises no error.
				monsterInst.SendMessage("MapSet", _map, SendMessageOptions.DontRequireReceiver);
				monsterInst.SendMessage("TileSet", _config._tilePos, SendMessageOptions.DontRequireReceiver);

				EnemyBase enemyBase = monsterInst.GetComponent<EnemyBase>();
				if (enemyBase != null)
				{
					// Both handlers unsubscribe both events, so each instance reports at most one
					// kill or respawn to this generator.
					enemyBase._onKilled 	+= OnEnemyKilled;
					enemyBase._onRespawn	+= OnEnemyRespawn;

					enemyBase.Rotation 		= _config._monsterRotation;

					if (enemyBase is EnemyLinear)
					{
						switch(_config._monsterRotation)
						{
							case EEnemyRotation.Rotation0:		enemyBase._speed = Vector2.up; break;
							case EEnemyRotation.Rotation180:	enemyBase._speed = -1f * Vector2.up; break;
							case EEnemyRotation.Rotation90:		enemyBase._speed = Vector2.right; break;
							case EEnemyRotation.Rotation270:	enemyBase._speed = -1f * Vector2.right; break;
						}
					}

					// This applies to every EnemyBase, not only linear ones. For example,
					// Rotation90 with speed -3 gives a linear enemy a velocity of (3, 0).
					enemyBase._speed *= Mathf.Abs(_config._monsterSpeed);
				}
				else
				{
					// Without an EnemyBase, the rotation becomes a yaw about the Y axis instead.
					switch(_config._monsterRotation)
					{
						case EEnemyRotation.Rotation0:		monsterInst.transform.localEulerAngles = Vector3.zero; break;
						case EEnemyRotation.Rotation180:	monsterInst.transform.localEulerAngles = new Vector3(0.0f, 180.0f); break;
						case EEnemyRotation.Rotation90:		monsterInst.transform.localEulerAngles = new Vector3(0.0f, 90.0f); break;
						case EEnemyRotation.Rotation270:	monsterInst.transform.localEulerAngles = new Vector3(0.0f, 270.0f); break;
					}
				}

				EnemyPatrol enemyPatrol = monsterInst.GetComponent<EnemyPatrol>();
				if (enemyPatrol != null)
				{
					// Patrol speed uses the raw configured speed on both axes, sign included.
					enemyPatrol._speed = new Vector2(_config._monsterSpeed, _config._monsterSpeed);
					_levelConfig.RouteAssign(enemyPatrol, _config._routeName);
				}

				EnemyRandom enemyRandom = monsterInst.GetComponent<EnemyRandom>();
				if (enemyRandom != null && _config._randomConfig != null)
				{
					enemyRandom._minDistance	= _config._randomConfig._minDistance;
					enemyRandom._maxDistance	= _config._randomConfig._maxDistance;
					enemyRandom._avgDistance	= _config._randomConfig._avgDistance;
					enemyRandom._areaRadius		= _config._randomConfig._areaRadius;
				}

				EnemyRabbit enemyRabbit = monsterInst.GetComponent<EnemyRabbit>();
				if (enemyRabbit != null && _config._rabbitConfig != null)
				{
					p_isRabbit = true;

					enemyRabbit._hitTime		= _config._rabbitConfig._hitTime;
					enemyRabbit._hideTime		= _config._rabbitConfig._hideTime;
					enemyRabbit._cadence		= _config._rabbitConfig._cadence;
					enemyRabbit._continuousFire	= _config._rabbitConfig._continuousFire;
					enemyRabbit._vision			= _config._rabbitConfig._vision;
					enemyRabbit._hitDistance	= _config._rabbitConfig._hitDistance;

					// A rotating behaviour is added only when rotation steps are configured.
					if (_config._rabbitConfig._rotationConfig != null && _config._rabbitConfig._rotationConfig.Length > 0)
					{
						RotatingEnemy rotatingEnemy		= enemyRabbit.gameObject.AddComponent<RotatingEnemy>();
						rotatingEnemy._config			= _config._rabbitConfig._rotationConfig;
					}
				}

				EnemySkeleton enemySkeleton = monsterInst.GetComponent<EnemySkeleton>();
				if (enemySkeleton != null && _config._skeletonConfig != null)
				{
					enemySkeleton._areaRadius	= _config._skeletonConfig._areaRadius;
					enemySkeleton._livingTime	= _config._skeletonConfig._livingTime;
					enemySkeleton._deadTime		= _config._skeletonConfig._deadTime;
				}

				EnemyFright enemyFright = monsterInst.GetComponent<EnemyFright>();
				if (enemyFright != null && _config._frightConfig != null)
				{
					enemyFright._actionRadius	= _config._frightConfig._actionRadius;
					enemyFright._hideTime		= _config._frightConfig._hideTime;
					enemyFright._minTime		= _config._frightConfig._minTime;
					enemyFright._maxTime		= _config._frightConfig._maxTime;
					enemyFright._avgTime		= _config._frightConfig._avgTime;
				}

				EnemyStealer enemyStealer = monsterInst.GetComponent<EnemyStealer>();
				if (enemyStealer != null && _config._stealerConfig != null)
				{
					enemyStealer._idleTime		= _config._stealerConfig._idleTime;
					enemyStealer._goingSpeed	= _config._stealerConfig._goSpeed;
					enemyStealer._returningSpeed= _config._stealerConfig._backSpeed;
				}
			}

			// The timer resets on every expiry, whether or not a monster spawned, so while the
			// alive cap is full the check repeats every _spawnCheckTime.
			p_timeLeft = _config._spawnCheckTime;
		}
	}

	public bool KillAchievementCheck()
	{
		if (!_config._countsForAchievement)
			return true;

		// With achievement counting on, this passes only once nothing is left to spawn and none is
		// alive.
		return p_monstersLeft == 0 && p_monstersAlive == 0;
	}

	public void Destroyed()
	{
		// Zeroing the stock lets KillAchievementCheck pass once the live monsters are gone.
		// p_destroyed stops respawns from refilling the stock.
		p_monstersLeft = 0;
		enabled = false;

		p_destroyed = true;

		// Only rabbit spawners drop their live monsters with the tile, and the global count falls
		// by as many as were alive.
		if (p_isRabbit)
		{
			GVars.Instance._manager.Set(GVars._monstersAlive_str, GVars.Instance._monstersAlive - p_monstersAlive);
			p_monstersAlive = 0;
		}
	}

	private void OnEnemyKilled(EnemyBase i_enemy, IEnemyKiller i_killer)
	{
		i_enemy._onKilled 	-= OnEnemyKilled;
		i_enemy._onRespawn	-= OnEnemyRespawn;

		// The guard keeps the counts from dropping below zero, for example after Destroyed has
		// zeroed a rabbit spawner's alive count.
		if (p_monstersAlive > 0)
		{
			GVars.Instance._manager.Set(GVars._monstersAlive_str, GVars.Instance._monstersAlive - 1);
			p_monstersAlive --;

			// Integer Range excludes its upper bound, hence the +1. For example, min 2 and max 5
			// draws 2 to 5 coins.
			int value = UnityEngine.Random.Range(_config._minCoins, _config._maxCoins + 1);

			if (i_killer != null)
				i_killer.MonsterKilled(i_enemy.transform, value);
		}
	}

	private void OnEnemyRespawn(EnemyBase i_enemy)
	{
		i_enemy._onKilled 	-= OnEnemyKilled;
		i_enemy._onRespawn	-= OnEnemyRespawn;

		// A respawning monster returns to the stock so it can be spawned again, re-enabling a
		// spawner that had run out, unless its tile was destroyed.
		if (p_monstersAlive > 0)
		{
			p_monstersAlive --;
			GVars.Instance._manager.Set(GVars._monstersAlive_str, GVars.Instance._monstersAlive - 1);

			// A destroyed spawner takes no monster back.
			if (p_destroyed)
				return;

			// Update is off once the stock hits zero, so it restarts with a full check interval.
			if (p_monstersLeft == 0)
			{
				p_timeLeft	= _config._spawnCheckTime;
				enabled 	= true;
			}

			p_monstersLeft ++;
		}
	}

	private void OnTileDestroyed(TiledMap i_map, Vector2i i_tile)
	{
		// Only the tile this generator spawns on matters.
		if (i_tile.Equals(_config._tilePos))
			Destroyed();
	}
}
