/*
 * Tracks the height a fall starts from, which is reset on spawn, edge fall and jump, and
 * optionally at the jump apex. On landing it compares that height with the current one and sends a
 * death or damage message by distance.
 */
using UnityEngine;

public class PlatformerFallingDamage : MonoBehaviour
{
	public float _fallDeathDistance = 8f;
	public float _fallHitDistance = 4f;
	public bool _fallFromAspex = true;
	private float p_startFallHeight;

	public void Start () {
	}

	public void DidSpawn() {
		p_startFallHeight = transform.position.y;
	}

	public void DidStartFalling() {
		p_startFallHeight = transform.position.y;
	}

	public void DidJump () {
		p_startFallHeight = transform.position.y;
	}

	public void DidJumpReachApex() {
		if (_fallFromAspex) {
			p_startFallHeight = transform.position.y;
		}
	}

	void DidLand () {
		float playerHeight = transform.position.y;

		if (p_startFallHeight > playerHeight) {
			float distance = p_startFallHeight - playerHeight;
			// Death is checked first. For example, with a start of 10, landing at 1 (9 ≥ 8) kills,
			// landing at 5 damages, and landing at 7 sends nothing.
			if (distance >= _fallDeathDistance) {
				SendMessage("DidFellToDeath", SendMessageOptions.DontRequireReceiver);
			} else if (distance >= _fallHitDistance) {
				SendMessage("FallDamage", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
