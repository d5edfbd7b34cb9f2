/*
 * Singleton holding the mode of each level, per world. A duplicate instance removes its own
 * component.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelModesWorldData
{
  public LevelModeConfig.ELevelType[] _levels;
}

public class LevelModes : Singleton<LevelModes>
{
  public LevelModesWorldData[] _worlds;

  protected override void OnDoubleInstanceDetected()
  {
    Destroy(this);
  }
}
