using UnityEngine;

/// <summary>
/// Explicit values keep saved data valid even if members are reordered.
/// </summary>
public enum DFXObjectInstantiateConversion {
  /// <summary>
  /// Doesn't converts object instantiated.
  /// </summary>
  None = 0,
  /// <summary>
  /// Converts instantiated object to origin particle system.
  /// </summary>
  Origin = 1,
  /// <summary>
  /// Converts instantiated object to target particle system.
  /// </summary>
  Target = 2
}
