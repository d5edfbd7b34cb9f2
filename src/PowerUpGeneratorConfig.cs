/*
 * Serializable settings for power-up generation, plus per-instance entries that extend
 * GrassCountConfig.
 */
using UnityEngine;

[System.Serializable]
public class PowerUpGeneratorConfig
{
	public float _liveTime;
	public GameObject _spotPrefab;
	public PowerUpConfig[] _powerUps;
	public Vector2i[] _instantiationSpots;
	public string[] _stealerRouteNames;
	public PowerUpInstanceConfig[] _instances;
}

[System.Serializable]
public class PowerUpInstanceConfig : GrassCountConfig
{
	/// <summary>
	/// Defaults of -1 and Any apply unless the inspector sets these fields.
	/// </summary>
	public int _spotIndex = -1;
	public PowerUps.EPowerUp _type = PowerUps.EPowerUp.Any;
	public bool _timeControlled;
}
