using UnityEngine;

/// <summary>
/// Explicit values keep serialized triggers stable across reordering.
/// </summary>
public enum TriggerType
{
  /// <summary>
  /// Trigger Action when object enters
  /// </summary>
  Enter = 0,
  /// <summary>
  /// Trigger Action on object exit
  /// </summary>
  Exit = 1,
  /// <summary>
  /// Triggers Action while object is inside
  /// </summary>
  Stay = 2
}
