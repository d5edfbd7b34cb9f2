using UnityEngine;

/// <summary>
/// Each frame runs input, then gravity, then jump, then platform carry, then Move. State changes go
/// out through SendMessage, and this class also receives its own DidJump that way.
/// </summary>
[RequireComponent (typeof (CharacterController))]
public class PlatformerController : MonoBehaviour 
{
	public bool canControl = true;
	
	// Where the player is placed when spawning
	public Transform spawnPoint;
	
	// How fast does the mage move forward? How fast does he turn around?
	public PlatformControllerMovement movement;
	
	// Controlling jumping
	public PlatformControllerJumping jump;
	
	private CharacterController controller;
	private Transform activePlatform;
	private Vector3 activeLocalPlatformPoint;
	private Vector3 activeGlobalPlatformPoint;
	private bool areEmittersOn = false;

	public void Awake () {
		// The initial facing is taken from the object's forward axis.
		movement.direction = transform.TransformDirection (Vector3.forward);
		
		controller = GetComponent<CharacterController>();
		
		// Start off by spawning
		Spawn();
	}
	
	public void Spawn () {	
		movement.verticalSpeed = 0.0f;
		movement.speed = 0.0f;
		if (spawnPoint) {
			transform.position = spawnPoint.position;
		}
		SendMessage("DidSpawn", SendMessageOptions.DontRequireReceiver);	
	}

	public void OnDeath () {
		Spawn();
	}
	
	/// <summary>
	/// The dead zone is 0.1. The direction keeps the raw axis value, so an input of 0.5 gives (0.5,
	/// 0, 0), while speed lerps toward |h| × walk or run speed. With smoothing 5 at 60 fps, about
	/// 8% of the gap closes per frame.
	/// </summary>
	public void UpdateSmoothedMovementDirection () {
		// Find desired speed
		float h = InputManager.GetAxisRaw("Horizontal");
        // With control off the input is forced to zero, so speed decays to 0 instead of stopping
        // dead.
        if (!canControl) {
            h = 0;
        }
		movement.isMoving = Mathf.Abs(h) > 0.1f;

		if (movement.isMoving)
			movement.direction = new Vector3(h, 0, 0);
	
		float smooth = movement.speedSmoothing * Time.deltaTime;
		float normH = Mathf.Min(Mathf.Abs(h), 1);
		// Check if the player is holding the run button.
		if (InputManager.GetButton("Fire2") && canControl) {
			normH *= movement.runSpeed;
		} else {
			normH *= movement.walkSpeed;
		}
		movement.speed = Mathf.Lerp(movement.speed, normH, smooth);
		
		if (controller.isGrounded) {
			movement.hangTime = 0;
			if (!movement.wasGrounded) {
				SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);
			}
        } else {
            // Leaving the ground without a jump counts as an edge fall. wasGrounded is updated
            // last so each transition fires only once.
            if (movement.wasGrounded && !jump.jumping) {
                SendMessage("DidStartFalling", SendMessageOptions.DontRequireReceiver);
            }
            if (canControl) {
			    movement.hangTime += Time.deltaTime;
            }
		}
		movement.wasGrounded = controller.isGrounded;
	}

	/// <summary>
	/// Any drift off z = 0 from collisions is removed, but only while controllable.
	/// </summary>
	public void FixedUpdate () {
		if (canControl) {
			// Make sure we are aboslutely always in the 2d plane.
			Vector3 tempPos = transform.position;
			tempPos.z = 0f;
			transform.position = tempPos;
		}
	}

	/// <summary>
	/// A platform remembered from before the object was disabled must not carry it on the first
	/// frame back.
	/// </summary>
	public void OnEnable()  {
		activePlatform = null;
	}
	
	
	public void ApplyJumping () {
		// Prevent jumping too fast after each other
		if (jump.lastTime + jump.repeatTime > Time.time) {
			return;
		}
	
		// A press is buffered for 0.15 s, so a jump pressed just before landing still fires on
		// touchdown.
		if (controller.isGrounded && jump.enabled && Time.time < jump.lastButtonTime + jump.timeout) {
			// Jump
			// - Only when pressing the button down
			// - With a timeout so you can press the button slightly before landing		
			// Apply jumping force
			movement.verticalSpeed = CalculateJumpVerticalSpeed(jump.height);
			SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void ApplyGravity () {
		// Apply gravity
		bool jumpButton = InputManager.GetButton("Jump");
        if (!canControl) {
            jumpButton = false;
        }

		// Stop rising when hitting the ceiling
		if (jump.jumping && movement.verticalSpeed > 0.0f && IsTouchingCeiling()) {
			movement.verticalSpeed = 0.0f;
		}
		
		// When we reach the apex of the jump we send out a message
		if (jump.jumping && !jump.reachedApex && movement.verticalSpeed <= 0.0f) {
		    jump.reachedApex = true;
		    SendMessage("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
		}

		// While rising, holding Jump, below start height + extraHeight and clear of the ceiling,
		// gravity is skipped and upward speed stays constant. Once any condition fails the extra
		// boost stays off until the next jump.
		bool extraPowerJump = (jump.jumping && jump.extraAllowed && (movement.verticalSpeed > 0.0f) && jumpButton && (transform.position.y < (jump.lastStartHeight + jump.extraHeight) && !IsTouchingCeiling()));
		jump.extraAllowed = extraPowerJump;
		if (extraPowerJump) {
			return;
		} else {
			if (controller.isGrounded) {
				// On the ground, speed is reset to one frame of gravity (60 × 0.0167 ≈ −1) so it
				// keeps pressing down without building up speed.
				movement.verticalSpeed = -movement.gravity * Time.deltaTime;
			} else {
				movement.verticalSpeed -= movement.gravity * Time.deltaTime;
			}
		}
		// The fall speed is capped at −maxFallSpeed, which is −20 by default.
		movement.verticalSpeed = Mathf.Max(movement.verticalSpeed, -movement.maxFallSpeed);
	}
	
	public float CalculateJumpVerticalSpeed(float targetJumpHeight) 
	{		
		// v = √(2gh). With height 1 and gravity 60 this gives √120 ≈ 10.95.
		return Mathf.Sqrt(2f * targetJumpHeight * movement.gravity);
	}
	
	/// <summary>
	/// Reached through this class's own SendMessage in ApplyJumping. Resetting lastButtonTime
	/// consumes the buffered press, so one press gives one jump.
	/// </summary>
	public void DidJump()
	{
		jump.jumping = true;
		jump.extraAllowed = true;
		jump.reachedApex = false;
		jump.extraHeight = movement.isMoving ? jump.heightMaxWhenMoving : jump.heightMaxWhenStopped;
		jump.lastTime = Time.time;
		jump.lastStartHeight = transform.position.y;
		jump.lastButtonTime = -10;
	}
	
	public void UpdateEffects()
	{
		// Emitters run only while rising in a jump and are touched only when that state changes.
		bool shouldBeOn = (jump.jumping && movement.verticalSpeed > 0f);
		bool emittersAreChanging = (areEmittersOn != shouldBeOn);
		
		areEmittersOn = shouldBeOn;
		
		if (emittersAreChanging) {
			foreach (ParticleEmitter child in GetComponentsInChildren<ParticleEmitter>()) {
				child.emit = areEmittersOn;
			}
		}
	}
	
	public void Update () {
		// The press is recorded before the pause check so it is not lost during a zero-delta
		// frame.
		if (InputManager.GetButtonDown("Jump") && canControl) {
			jump.lastButtonTime = Time.time;
		}
		
		// Return if in Edit Mode, or freeze frame (e.g. pause menu) - fix
		if (Time.deltaTime <= 0)
			return;
	
		UpdateSmoothedMovementDirection();
		
		// Apply gravity
		// - extra power jump modifies gravity
		ApplyGravity ();

		// Apply jumping logic
		ApplyJumping ();

		// Calculate actual motion
		if (activePlatform != null) {
			// The point stored last frame in platform space is re-projected. The difference is the
			// platform's move, including rotation, applied before the player's own move.
			Vector3 newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
			Vector3 moveDistance = (newGlobalPlatformPoint - activeGlobalPlatformPoint);
			if (moveDistance != Vector3.zero) {
				transform.position = transform.position + moveDistance;
			}
		} 
		// The platform is cleared here and re-set by OnControllerColliderHit during Move, so it
		// stays active only while it is touched every frame.
		activePlatform = null;
	
		// Moving platform support
		Vector3 currentMovementOffset = transform.position;

		// We always want the movement to be framerate independent.  Multiplying by Time.deltaTime does this.
		Vector3 targetDirection = movement.direction * movement.speed + new Vector3(0, movement.verticalSpeed, 0);
		targetDirection *= Time.deltaTime;
		if (targetDirection.magnitude > 0)
		{
			movement.collisionFlags = controller.Move(targetDirection);
		}
		
		movement.velocity = (transform.position - currentMovementOffset) / Time.deltaTime;
       
		if (activePlatform != null) {
			// The contact point is stored in both spaces for next frame's carry.
			activeGlobalPlatformPoint = transform.position;
			activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);
		}
	
		// Set rotation to the move direction
	    if (movement.isMoving && movement.direction.sqrMagnitude > 0.01f)
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(movement.direction), Time.deltaTime * movement.rotationSmoothing);
		
		// We are in jump mode but just became grounded
		if (controller.isGrounded) {
			if (jump.jumping) {
				jump.jumping = false;
				jump.extraAllowed = false;
				SendMessage("DidJumpLand", SendMessageOptions.DontRequireReceiver);

				Vector3 normalizedScaledMovement = movement.direction * movement.speed;
				if (normalizedScaledMovement.sqrMagnitude > 0.01) {
					// Landing with input 0.5 turns the direction (0.5, 0, 0) into (1, 0, 0).
					movement.direction = normalizedScaledMovement.normalized;
				}
			}
		}

		UpdateEffects();
	}

	public void OnControllerColliderHit (ControllerColliderHit hit) {
		// Upward hits are ignored. Only a downward hit on a nearly flat surface (normal.y > 0.9)
		// makes that collider the platform.
		if (hit.moveDirection.y > 0.01) 
			return;
		if (hit.moveDirection.y < -0.9 && hit.normal.y > 0.9) { 
			activePlatform = hit.collider.transform;
		}
	}

	// Getter function for speed.
	public float GetSpeed() {
		return movement.speed;
	}

	// Getter function for velocity.
	public Vector3 GetVelocity() {
		return movement.velocity;
	}

	// Getter function for movement state.
	public bool IsMoving() {
		return movement.isMoving;
	}
	
	// Will be true from the moment we jump until we touch the ground
	public bool IsJumping() {
		return jump.jumping;
	}
	
	public bool IsTouchingCeiling() {
		return (((movement.collisionFlags) & CollisionFlags.Above) != 0);
	}
	
	public bool IsGrounded() {
		return controller.isGrounded;
	}
	
	public Vector3 GetDirection() {
		return movement.direction;
	}
	
	public float GetHangTime() {
		return movement.hangTime;
	}
	
	public Transform GetActivePlatform() {
		return activePlatform;
	}

	// Called by Unity when this component is added to the object; tags it as the player
	public void Reset() {
		gameObject.tag = "Player";
	}

	/// <summary>
	/// NonSerialized fields are runtime state. They are hidden from the Inspector and reset on
	/// load.
	/// </summary>
	[System.Serializable]
	public class PlatformControllerMovement {

		public float walkSpeed = 3.0f;
		public float runSpeed = 10.0f;
		
		public float gravity = 60.0f;
		public float maxFallSpeed = 20.0f;
		
		[System.NonSerialized]
		public float verticalSpeed = 0.0f;
		[System.NonSerialized]
		public float speed = 0.0f;
		public float speedSmoothing = 5f;
		// Direction that the player is facing
		[System.NonSerialized]
		public Vector3 direction = Vector3.zero;
		[System.NonSerialized]
		public Vector3 inAirVelocity = Vector3.zero;
		[System.NonSerialized]
		public bool wasGrounded = true;
		[System.NonSerialized]
		public bool isMoving = false;
		
		public float rotationSmoothing = 10f;

		[System.NonSerialized]
		public CollisionFlags collisionFlags;
		[System.NonSerialized]
		public Vector3 velocity;

        // Time spent in the air without ground contact.
        [System.NonSerialized]
        public float hangTime;
	}

	/// <summary>
	/// repeatTime and timeout are NonSerialized, so they can only be changed in code.
	/// </summary>
	[System.Serializable]
	public class PlatformControllerJumping {
		public bool enabled = true;
		
		public float height = 1.0f;
		public float heightMaxWhenMoving = 3.0f;
		public float heightMaxWhenStopped = 4.1f;
		
		[System.NonSerialized]
		public bool jumping = false;
		[System.NonSerialized]
		public float repeatTime = 0.05f;
		[System.NonSerialized]
		public float timeout = 0.15f;
		[System.NonSerialized]
		public float extraHeight = 4.1f;
		[System.NonSerialized]
		public float lastStartHeight = 0f;
		
		[System.NonSerialized]
		public float lastButtonTime = -10f;
		[System.NonSerialized]
		public float lastTime = -1f;
		[System.NonSerialized]
		public bool extraAllowed = false;
		[System.NonSerialized]
		public bool reachedApex = false;
	}
	
	public void SetControllable(bool controllable) {
		canControl = controllable;
	}
}
