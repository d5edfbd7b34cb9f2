/*
 * Per-target settings that the follow camera reads each frame to shape its goal position and
 * rotation.
 */
using UnityEngine;

public class CameraTargetAttributes : MonoBehaviour {
	public float heightOffset = 0.0f;
	public float viewportOffset = 0.0f;
	public float distanceModifier = 1.0f;
    public float velocityRotation = 1.0f;
	public float velocityLookAhead = 0.15f;
	public Vector2 maxLookAhead = new Vector2(3, 3);
}
