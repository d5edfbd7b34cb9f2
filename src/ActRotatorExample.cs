using UnityEngine;

/// <summary>
/// Act rotator example.
/// 
/// Different rotations at a time for next act scene.
/// </summary>
public class ActRotatorExample : MonoBehaviour {
	[Range(1.0f, 100.0f)]
	public float speed = 5.0f;
	
	/// <summary>
	/// Update this instance.
	/// 
	/// Rotate all axes.
	/// </summary>
	void Update () {
		// Turns the same angle on all three axes, in degrees per second. For example, a speed of 5
		// turns each axis 5 degrees per second.
		transform.Rotate(
			speed * Time.deltaTime, 
			speed * Time.deltaTime, 
			speed * Time.deltaTime);
	}
}
