using UnityEngine;

[System.Flags]
public enum MovementDirection
{
  /// <summary>
  /// No movement in any direction or movement request is invalid.
  /// </summary>
  None = 0,

  /// <summary>
  /// Left
  /// </summary>
  Left = 1 << 0,
  /// <summary>
  /// Right
  /// </summary>
  Right = 1 << 1,
  /// <summary>
  /// Down
  /// </summary>
  Down = 1 << 2,
  /// <summary>
  /// Up
  /// </summary>
  Up = 1 << 3,

  /// <summary>
  /// Combines all four bits (value 15); testing against None always matches, since every value
  /// contains 0.
  /// </summary>
  Any = Left | Right | Down | Up //We created this option to over-come problems caused by the use of None option, that is used to invalidate movements.
}
