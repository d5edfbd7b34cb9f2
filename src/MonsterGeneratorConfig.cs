/*
 * Serializable settings for one monster generator: its tile, route, prefab, monster limits, spawn
 * timing and coin range, plus one nested block for each monster behaviour. Each nested block sets
 * its own defaults in its constructor. Fields without initializers start at zero or null unless
 * the inspector sets them.
 */
using UnityEngine;

[System.Serializable]
public class MonsterGeneratorConfig
{
	[System.Serializable]
	public class RandomConfig
	{
		public int _minDistance;
		public int _maxDistance;
		public int _avgDistance;
		public int _areaRadius;

		/// <summary>
		/// The defaults keep min 1, average 2 and max 3 in order.
		/// </summary>
		public RandomConfig()
		{
			_minDistance = 1;
			_avgDistance = 2;
			_maxDistance = 3;
			_areaRadius = 10;
		}
	}

	[System.Serializable]
	public class RabbitConfig
	{
		public enum ERabbitType
		{
			Cadence,
			Vision,
			RotatingVision
		}
		public ERabbitType _type;
		public ERabbitVision _vision;
		public bool _continuousFire;
		public float _hitDistance;
		public float _cadence;
		public float _hitTime;
		public float _hideTime;
		public RotatingEnemyStep[] _rotationConfig;

		/// <summary>
		/// _hitDistance is not set here and starts at 0, and _rotationConfig starts null.
		/// </summary>
		public RabbitConfig()
		{
			_type = ERabbitType.Cadence;
			_vision = ERabbitVision.Vision2_60;
			_continuousFire = true;
			_cadence = 2f;
			_hitTime = 2f;
			_hideTime = 2f;
		}
	}
	[System.Serializable]
	public class SkeletonConfig
	{
		public int _areaRadius;
		public float _livingTime;
		public float _deadTime;
		public SkeletonConfig()
		{
			_livingTime = 5f;
			_deadTime = 2f;
			_areaRadius = 3;
		}
	}

	[System.Serializable]
	public class FrightConfig
	{
		public int _actionRadius;
		public float _minTime;
		public float _maxTime;
		public float _avgTime;
		public float _hideTime;
		public FrightConfig()
		{
			_actionRadius = 3;
			_minTime = 2f;
			_avgTime = 3f;
			_maxTime = 7f;
			_hideTime = 3f;
		}
	}

	[System.Serializable]
	public class StealerConfig
	{
		public float _idleTime;
		public float _goSpeed;
		public float _backSpeed;
		public StealerConfig()
		{
			_idleTime = 5f;
			_goSpeed = 3f;
			_backSpeed = 4f;
		}
	}

	public string _name;
	public string _routeName;
	public Vector2i _tilePos;
	/// <summary>
	/// The field initializers give one alive and one available monster, a 10 second spawn check and
	/// 1 to 5 coins.
	/// </summary>
	public int _maxAliveMonsters = 1;
	public int _availableMonsters = 1;
	public float _spawnCheckTime = 10f;
	public bool _countsForAchievement = true;
	public int _minCoins = 1;
	public int _maxCoins = 5;
	public GameObject _monster;
	public EEnemyRotation _monsterRotation;
	public float _monsterSpeed;
	public float _initialSpawnTime;
	public RandomConfig _randomConfig;
	public RabbitConfig _rabbitConfig;
	public SkeletonConfig _skeletonConfig;
	public FrightConfig _frightConfig;
	public StealerConfig _stealerConfig;
}
