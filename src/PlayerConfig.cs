/*
 * Serializable player start tile and two speeds, which default to 3 and 4.5.
 */
using UnityEngine;

[System.Serializable]
public class PlayerConfig
{
	public Vector2i _playerPosition;
	public float _normalSpeed = 3;
	public float _highSpeed = 4.5f;
}
