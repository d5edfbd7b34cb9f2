/*
 * Lists four actor rotations in quarter-turn steps, with Rotation0 as the default value.
 */
using UnityEngine;

public enum EActorRotation
{
  Rotation0,
  Rotation90,
  Rotation180,
  Rotation270
}
