/*
 * Selects which object is modified: target, origin, a specific object, player, main camera, or
 * none.
 */
using UnityEngine;

public enum DFXModifiesObject
{
  Target,
  Origin,
  Specific,
  Player,
  MainCamera,
  None
}
