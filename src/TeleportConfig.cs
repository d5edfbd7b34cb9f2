/*
 * Serializable teleport settings: a prefab, the origin and target tiles with their walls, and a
 * color.
 */
using UnityEngine;

[System.Serializable]
public class TeleportConfig
{
	public GameObject _prefab;
	public Vector2i _originPos;
	public MovementDirection _originWall;
	public Vector2i _targetPos;
	public MovementDirection _targetWall;
	public Color _color;
}
