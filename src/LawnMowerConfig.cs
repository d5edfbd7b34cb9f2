using System;
using UnityEngine;

// Config class that contains properties shared by all mowers
[Serializable]
public class LawnMowerConfig
{
    /// <summary>
    /// Base duration before the fuel upgrade multiplier is applied.
    /// </summary>
    public float _time;           // Time that this mower will last (slows and after-game set)
    /// <summary>
    /// Type2 overwrites this in Init based on its upgrade level.
    /// </summary>
    public int _cost;             // Cost of this mower
}
