/*
 * Non-generic subclass so that Unity can serialize a matrix of TileConfig.
 */
using System;
using UnityEngine;

[Serializable]
public class TileConfigMatrix : SerializableResizableMatrix<TileConfig>
{
}
