/*
 * Follows a target with a spring. Each LateUpdate computes a goal position behind the target and
 * lerps toward it, then optionally slerps the view toward the target with yaw and roll held at
 * zero. The goal draws on the target's optional CameraTargetAttributes and on the velocity of its
 * Rigidbody or PlatformerController. It also applies a rule that holds camera height while the
 * controller is airborne and clamps against CameraBounds. Setting a target forces its Rigidbody to
 * interpolate, and the prior setting is restored when the target changes.
 */
using UnityEngine;

public class CameraScrolling : MonoBehaviour {
	public float distance = 15.0f;
	public float springiness = 4.0f;
	public float maxVerticalDistance = 4.0f;
	public bool rotationAllowed = true;
    public bool smoothFallFollow = false;
    public float smoothFallTime;

	private Transform target = null;
	private CameraBounds camBounds;
	private RigidbodyInterpolation savedInterpolationSetting;
    /// <summary>
    /// These two are copied from the target's attributes inside GetGoalPosition, so they keep the
    /// previous target's values if the new one has no attributes.
    /// </summary>
    private float viewportOffset = 0f;
    private float velocityRotation = 1f;

    /// <summary>
    /// Working copy of maxVerticalDistance: halved on each airborne frame the target is beyond it,
    /// and reset on landing and in SetTarget.
    /// </summary>
    private float p_maxVerticalDistance;
    /// <summary>
    /// The vertical speed on the first airborne frame, and the time spent airborne; both are used
    /// only with smoothFallFollow.
    /// </summary>
    private float p_liftOffSpeed;
    private float p_onAirCont;
    private Camera p_camera;

	private void Awake() {
		camBounds = CameraBounds.Instance;
        p_camera = GetComponentInChildren<Camera>();
	}
	
	private void Start() {
        if (p_camera == null) {
            this.enabled = false;
            return;
        }
		// Start with a target so we aren't left cameraless if nothing gets assigned.
		GameObject playerObject = GameObject.FindWithTag("Player");
		if (playerObject != null) {
			SetTarget(playerObject.transform, true);
		}
	}

	public void SetTarget(Transform newTarget, bool snap) {
		// Hands the outgoing target's Rigidbody back its saved interpolation mode.
		if (target) {
			Rigidbody cachedBody = target.GetComponent<Rigidbody>();
			if (cachedBody) {
				// Restore the damn target to the previously cached setting!
				cachedBody.interpolation = savedInterpolationSetting;
			}
		}
		
		target = newTarget;
		
		if (target) {
			Rigidbody cachedBody = target.GetComponent<Rigidbody>();
			if (cachedBody) {
				// Save that current damn setting
				savedInterpolationSetting = cachedBody.interpolation;
				cachedBody.interpolation = RigidbodyInterpolation.Interpolate;
			}
		}

		p_maxVerticalDistance = maxVerticalDistance;

		// Snap to the new dude
		if (snap) {
			// Snapping skips the spring, so the camera starts exactly at the goal.
			transform.position = GetGoalPosition();
		}
    }
	
	public void SetTarget(Transform newTarget) {
		SetTarget(newTarget, false);
	}
	
	public Transform GetTarget() {
		return target;
	}
	
	/// <summary>
	/// Runs after the Update calls, so the target has already moved this frame.
	/// </summary>
	void LateUpdate() {
		
		// Return if in Edit Mode, or freeze frame (e.g. pause menu) - fix due to divide by zero error in calculation of speed in Lerp below
		if (Time.deltaTime <= 0)
			return;
	
		Vector3 goalPosition = GetGoalPosition();
		
		// Move camera to the goal position
		transform.position = Vector3.Lerp(transform.position, goalPosition, Time.deltaTime * springiness);
        if (rotationAllowed && target) {
            if (viewportOffset != 0) {
                // Shifts the look point up by viewportOffset of the screen height, measured at the
                // target's depth.
                Vector3 targetVP = p_camera.WorldToViewportPoint(target.position);
                targetVP += new Vector3(0, viewportOffset, 0);
                targetVP = p_camera.ViewportToWorldPoint(targetVP);
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetVP - transform.position), velocityRotation * Time.deltaTime);
            } else {
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.position - transform.position), velocityRotation * Time.deltaTime);
            }
            // Keeps only the pitch; yaw and roll are forced to 0.
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0f, 0f);
        }
	}
	
	private Vector3 GetGoalPosition() {
		if (!target) {
			// If there is no target, we don't move
			return transform.position;
		}
		
		float heightOffset = 0.0f, distanceModifier = 1, velocityLookAhead = 0;
		Vector2 maxLookAhead = new Vector2(0, 0);
		
		// If we have some special handling attributes, use them
		CameraTargetAttributes targetAttributes = target.GetComponent<CameraTargetAttributes>();

        if (targetAttributes) {
			heightOffset = targetAttributes.heightOffset;
			distanceModifier = targetAttributes.distanceModifier;
			velocityLookAhead = targetAttributes.velocityLookAhead;
			maxLookAhead = targetAttributes.maxLookAhead;
            viewportOffset = targetAttributes.viewportOffset;
            velocityRotation = targetAttributes.velocityRotation;
		}
		
		// We start off with straight pos
		Vector3 targetPosition = target.position + new Vector3(0.0f, heightOffset, -distance * distanceModifier);
		
		Vector3 velocity = Vector3.zero;
		
		Rigidbody targetRigidbody = target.GetComponent<Rigidbody>();
		if (targetRigidbody) {
			velocity = targetRigidbody.velocity;
		} 
		
		PlatformerController targetWizardController = target.GetComponent<PlatformerController>();
		if (targetWizardController) {
			// The controller's velocity overrides the Rigidbody's.
			velocity = targetWizardController.GetVelocity();
			
			// If we're in the air, hold the damn camera, unless we're going up or are too far above the target
			if (!targetWizardController.IsGrounded()) {
                if (smoothFallFollow) {
                    if (p_onAirCont == 0) {
                        p_liftOffSpeed = velocity.y;
                    }
                    p_onAirCont += Time.deltaTime;
                }
                // With smoothFallFollow, height is held only once the target left the ground
                // moving up or has been airborne over 0.15 s, so the camera first follows a walk
                // off a ledge.
                if (!smoothFallFollow || p_liftOffSpeed > 0 || p_onAirCont > 0.15f) {
                    float tempVertDist = targetPosition.y - transform.position.y;
                    // Height is held while the player has control or the gap is under the limit.
                    // Otherwise the limit halves (4, 2, 1…) and the camera follows the fall.
                    if (targetWizardController.canControl || Mathf.Abs(tempVertDist) < p_maxVerticalDistance) {
                        targetPosition.y = transform.position.y;
                        velocity.y = 0;
                    } else {
                        p_maxVerticalDistance /= 2;
                    }
                }
			} else {
                p_maxVerticalDistance = maxVerticalDistance;
                p_onAirCont = 0;
			}
		}
		
        // For example, a velocity x of 10 with a look-ahead of 0.15 gives 1.5, clamped to ±3.
        // Zeroing z leaves the follow distance unchanged.
        Vector3 lookAheadOffset = velocity * velocityLookAhead;
        lookAheadOffset.x = Mathf.Clamp(lookAheadOffset.x, -maxLookAhead.x, maxLookAhead.x);
        lookAheadOffset.y = Mathf.Clamp(lookAheadOffset.y, -maxLookAhead.y, maxLookAhead.y);
        lookAheadOffset.z = 0;
		targetPosition += lookAheadOffset;
		
		Vector3 buff = Vector3.zero;
		Vector3 lastPos = transform.position;
		Vector3 lastRot = transform.eulerAngles;
		
		// Places the camera at the candidate spot, unrotated, so viewport corners can be projected
		// from there; position and rotation are restored before returning.
		transform.position = targetPosition;
		if (rotationAllowed) {
            transform.eulerAngles = Vector3.zero;
        }
		
		// Correct position to boundaries!
		Vector3 viewportPos = p_camera.WorldToViewportPoint(target.position);
		Vector3 worldCorner = p_camera.ViewportToWorldPoint(new Vector3(1, 1, viewportPos.z));
		
		// Top-Right
		buff = camBounds.ClampTopRight(worldCorner, transform);
		targetPosition += buff;
		// The top-right shift is applied before the bottom-left corner is projected, so the second
		// clamp sees the corrected camera.
		transform.position = targetPosition;
		
		// Bottom-Left
        worldCorner = p_camera.ViewportToWorldPoint(new Vector3(0, 0, viewportPos.z));
		
		buff = camBounds.ClampBottomLeft(worldCorner, transform);
		targetPosition += buff;
		transform.position = lastPos;
        transform.eulerAngles = lastRot;
		
		return targetPosition;	
	}
}
