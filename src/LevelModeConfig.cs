/*
 * Serialized per-level mode settings: the level type with its timing and bad-grass limit, plus
 * lighting and colour values.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelModeConfig
{
  public enum ELevelType
  {
    Normal = 0,
    TimeAttack = 1,
    TimeSurvive = 2,
    Puzzle = 3,
    Dark = 4,
  };

	public ELevelType _mode;

  public float _time = 3;
  public float _achievementTime = 100.0f;
  public int _badGrassToDie = 2;

  public Color _groundColor = new Color32(78, 110, 209, 255);
  public Color _ambientColor = Color.white;
  public Color _lightColor = new Color32(107, 62, 03, 255);
  public float _lightChangeTime = 5;
  public float _lightDarkLevel = 1;
  public float _playerLightIntensity = 0.8f;
}
