/*
 * Maps the player light intensity and the darkness level through the linear formula B + A·x.
 * ShouldApply returns false, so both methods pass the original value through unchanged.
 */
using UnityEngine;

[System.Serializable]
public class LightingConfig {
	
	
	public float _directionalCoefA = 0.5f;
    public float _directionalCoefB = 1f;
    public float _playerCoefA = 1f;
	public float _playerCoefB = 1.5f;
	
	
	private bool ShouldApply () {
		return false;
	}
	
	
	public void PlayerConfig (Light i_playerLight, float i_originalIntensity) {
		
		if (ShouldApply ()) {
			i_playerLight.intensity = _playerCoefB + _playerCoefA * i_originalIntensity;
		} else {
			i_playerLight.intensity = i_originalIntensity;
		}
	}
	
	public float DarknessLevel (float i_level) {
		
		if (ShouldApply ()) {
			// For example, level 0.4 with the default coefficients gives 1 + 0.5·0.4 = 1.2.
			return _directionalCoefB + _directionalCoefA * i_level;
		}
		
		return i_level;
	}
}
