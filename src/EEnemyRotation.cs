/*
 * Lists four enemy rotations in quarter turns, laid out like EActorRotation and TileRotation.
 */
using UnityEngine;

public enum EEnemyRotation
{
  Rotation0,
  Rotation90,
  Rotation180,
  Rotation270
}
