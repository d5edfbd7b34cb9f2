/*
 * Groups four unsigned 32-bit fields into one Unity-serializable value type.
 */
using UnityEngine;

[System.Serializable]
internal struct ABCDStruct
{
  public uint A, B, C, D;
}
