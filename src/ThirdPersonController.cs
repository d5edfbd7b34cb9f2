using UnityEngine;

/// <summary>
/// Every motion goes through CharacterController.Move. Its collision flags decide IsGrounded.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class ThirdPersonController : MonoBehaviour {

    public enum CharacterState {
        Idle = 0,
        Walking = 1,
        Trotting = 2,
        Running = 3,
        Jumping = 4,
    }

    /// <summary>
    /// Optional. When left empty, an implementation is looked up on this GameObject in Awake.
    /// </summary>
    public Component _animationController;
    private IThirdPersonAnimationController p_animationController;

    private CharacterState _characterState;

    public float walkMaxAnimationSpeed = 0.75f;
    public float trotMaxAnimationSpeed = 1.0f;
    public float runMaxAnimationSpeed = 1.0f;
    public float jumpAnimationSpeed = 1.15f;
    public float landAnimationSpeed = 1.0f;

    public float walkSpeed = 2.0f;
    public float trotSpeed = 4.0f;
    public float runSpeed = 6.0f;

    public float inAirControlAcceleration = 3.0f;

    public float jumpHeight = 0.5f;

    public float gravity = 20.0f;

    public float speedSmoothing = 10.0f;
    public float rotateSpeed = 500.0f;
    public float trotAfterSeconds = 3.0f;

    public bool canJump = true;

    /// <summary>
    /// jumpRepeatTime is the minimum gap between jumps. jumpTimeout is how long a jump press stays
    /// buffered. groundedTimeout is the grace period used by IsGroundedWithTimeout.
    /// </summary>
    private float jumpRepeatTime = 0.05f;
    private float jumpTimeout = 0.15f;
    private float groundedTimeout = 0.25f;

    // The camera doesnt start following the target immediately but waits for a split second to avoid too much waving around.
    private float lockCameraTimer = 0.0f;

    // The current move direction in x-z
    private Vector3 moveDirection = Vector3.zero;
    // The current vertical speed
    private float verticalSpeed = 0.0f;
    // The current x-z move speed
    private float moveSpeed = 0.0f;

    // The last collision flags returned from controller.Move
    private CollisionFlags collisionFlags; 

    // Are we jumping? (Initiated with jump button and not grounded yet)
    private bool jumping = false;
    /// <summary>
    /// Set once vertical speed first drops to zero or below during a jump. It switches the
    /// animation from jump to fall.
    /// </summary>
    private bool jumpingReachedApex = false;

    // Are we moving backwards (This locks the camera to not do a 180 degree spin)
    private bool movingBack = false;
    // Is the user pressing any keys?
    private bool isMoving = false;
    // When did the user start walking (Used for going into trot after a while)
    private float walkTimeStart = 0.0f;
    // Last time the jump button was clicked down
    private float lastJumpButtonTime = -10.0f;
    // Last time we performed a jump
    private float lastJumpTime = -1.0f;

    private Vector3 inAirVelocity = Vector3.zero;
    private float lastGroundedTime = 0.0f;

    private bool isControllable = true;

    /// <summary>
    /// The platform stood on during the last Move. Its local and world contact points let the next
    /// frame carry the character along with it.
    /// </summary>
    private Transform activePlatform = null;
    private Vector3 activeLocalPlatformPoint;
    private Vector3 activeGlobalPlatformPoint;


    void
    Awake () {
        Init();

        if (_animationController == null) {
            p_animationController = CommonUtils.ImplementationGet<IThirdPersonAnimationController>(gameObject);
            _animationController = p_animationController as Component;
        }
        else if (_animationController is IThirdPersonAnimationController) {
            p_animationController = _animationController as IThirdPersonAnimationController;
        }
        else {
            Debug.LogWarning(_animationController.name + " does not implement IThirdPersonAnimationController");
            p_animationController = null;
        }

        // A controller that fails to initialise is dropped, so Update never calls TPA_ methods on
        // it.
        if (p_animationController != null && !p_animationController.TPA_Initialize(canJump)) {
            p_animationController = null;
        }
    }

    void
    OnDisable() {
        // activeSelf is still true only when this component alone was disabled. In that case the
        // idle pose is shown and held input is cleared.
        if (gameObject.activeSelf) {
            if (p_animationController != null) {
                p_animationController.TPA_Idle();
            }
            InputManager.ResetInputAxes();
        }
    }

    void
    OnEnable() {
        InputManager.ResetInputAxes();
        Init();
        // Forget any platform, so a point recorded before the disable is never applied.
        activePlatform = null;
    }

    void
    Init() {
        moveDirection = transform.TransformDirection(Vector3.forward);

        verticalSpeed = 0.0f;
        moveSpeed = 0.0f;

        jumping = false;
        isMoving = false;
        inAirVelocity = Vector3.zero;

        CharacterController controller = GetComponent<CharacterController>();
        // A tiny Move refreshes collisionFlags, which IsGrounded reads, instead of keeping stale
        // flags.
        collisionFlags = controller.Move(new Vector3(0, 0.0001f, 0));
    }

    void
    UpdateSmoothedMovementDirection () {
        Transform cameraTransform = Camera.main.transform;
        bool grounded = IsGrounded();

        // Forward vector relative to the camera along the x-z plane	
        Vector3 forward = cameraTransform.TransformDirection(Vector3.forward);
        forward.y = 0;
        forward = forward.normalized;

        // Right vector relative to the camera
        // Always orthogonal to the forward vector
        Vector3 right = new Vector3(forward.z, 0, -forward.x);

        float v = InputManager.GetAxisRaw("Vertical");
        float h = InputManager.GetAxisRaw("Horizontal");

        // A small dead zone keeps slight backward input from counting as moving back.
        if (v < -0.2f) {
            movingBack = true;
        }
        else {
            movingBack = false;
        }
		
        bool wasMoving = isMoving;
        isMoving = Mathf.Abs (h) > 0.1f || Mathf.Abs (v) > 0.1f;

        Vector3 targetDirection = h * right + v * forward;
		
        // We store speed and direction separately,
        // so that when the character stops we still know in which direction he was moving.
        if(grounded) {
            // Choose target speed
            // * We want to support analog input but make sure you cant walk faster diagonally than just forward or sideways
            float targetSpeed = Mathf.Min(targetDirection.magnitude, 1.0f);

            lockCameraTimer += Time.deltaTime;

            // The camera lock timer restarts whenever the character starts or stops moving.
            if (isMoving != wasMoving)
                lockCameraTimer = 0.0f;

            if (targetDirection != Vector3.zero) {
                // if we are really slow, just snap to the target direction
                if (moveSpeed < walkSpeed * 0.9f && grounded) {
                    moveDirection = targetDirection.normalized;
                }
                // otherwise smoothly turn towards it
                else {
                    // rotateSpeed is in degrees per second. 500 at 60 fps turns about 8.3° per
                    // frame. The result is renormalised below.
                    moveDirection = Vector3.RotateTowards(
                        moveDirection,
                        targetDirection,
                        rotateSpeed * Mathf.Deg2Rad * Time.deltaTime,
                        1000
                    );
                    moveDirection = moveDirection.normalized;
                }
            }

            float curSmooth = speedSmoothing * Time.deltaTime;

            _characterState = CharacterState.Idle;

            // Pick speed modifier
            if (InputManager.GetKey(KeyCode.LeftShift) || InputManager.GetKey(KeyCode.RightShift))
            {
                targetSpeed *= runSpeed;
                _characterState = CharacterState.Running;
            }
            else if (Time.time - trotAfterSeconds > walkTimeStart) {
                targetSpeed *= trotSpeed;
                _characterState = CharacterState.Trotting;
            }
            else {
                targetSpeed *= walkSpeed;
                _characterState = CharacterState.Walking;
            }

            // Exponential smoothing. With speedSmoothing 10 at 60 fps, about 17% of the remaining
            // gap closes each frame.
            moveSpeed = Mathf.Lerp(moveSpeed, targetSpeed, curSmooth);

            // Reset walk time start when we slow down
            if (moveSpeed < walkSpeed * 0.3f)
                walkTimeStart = Time.time;
        }
        // In air controll
        else {
            if(jumping)
                lockCameraTimer = 0.0f;
		
            if(isMoving)
                inAirVelocity += targetDirection.normalized * Time.deltaTime * inAirControlAcceleration;
        }
    }

    void
    ApplyJumping() {
        // Prevent jumping too fast after each other
        if (lastJumpTime + jumpRepeatTime > Time.time)
            return;

        // A press up to jumpTimeout (0.15 s) before touching ground still triggers the jump.
        if (IsGrounded() && canJump && Time.time < lastJumpButtonTime + jumpTimeout) {
            verticalSpeed = CalculateJumpVerticalSpeed (jumpHeight);
            // SendMessage also reaches this component's DidJump, which sets jumping and clears the
            // buffered press.
            SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
        }
    }

    void
    ApplyGravity() {
        if (isControllable) {
            // The apex is detected on the first frame vertical speed is no longer positive.
            if (jumping && !jumpingReachedApex && verticalSpeed <= 0.0f) {
                jumpingReachedApex = true;
                SendMessage("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
            }

            // Grounded zeroes vertical speed. This is why Update applies gravity before jumping;
            // the other order would cancel a fresh jump.
            if (IsGrounded ())
                verticalSpeed = 0.0f;
            else
                verticalSpeed -= gravity * Time.deltaTime;
        }
    }

    float
    CalculateJumpVerticalSpeed (float targetJumpHeight) {
        // From the jump height and gravity we deduce the upwards speed 
        // for the character to reach at the apex.
        return Mathf.Sqrt (2 * targetJumpHeight * gravity);
    }

	void
    DidJump () {
		jumping = true;
		jumpingReachedApex = false;
		lastJumpTime = Time.time;
		// Clears the buffered press so the same press cannot jump again.
		lastJumpButtonTime = -10;
		
        _characterState = CharacterState.Jumping;
	}

    void 
    Update() {
		// Movement is computed relative to Camera.main, so the whole frame is skipped without one.
		if (Camera.main == null) {
			return;
		}

        if (!isControllable) {
            // Kill all inputs if not controllable.
            InputManager.ResetInputAxes();
        }
		
        if (InputManager.GetButtonDown ("Jump")) {
            lastJumpButtonTime = Time.time;
        }

        UpdateSmoothedMovementDirection();
        
        // Apply gravity
        ApplyGravity();

        // Apply jumping logic
        ApplyJumping();

        // Carries the character by however far last frame's contact point moved with the platform.
        if (activePlatform != null) {
            Vector3 newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
            Vector3 moveDistance = (newGlobalPlatformPoint - activeGlobalPlatformPoint);
            transform.position = transform.position + moveDistance;
        }

        // Cleared before Move. OnControllerColliderHit sets it again during Move if the character
        // is still standing on something.
        activePlatform = null;

        // Calculate actual motion
        Vector3 movement = moveDirection * moveSpeed + new Vector3(0, verticalSpeed, 0) + inAirVelocity;
        movement *= Time.deltaTime;
		
        // Move the controller
        CharacterController controller = GetComponent<CharacterController>();
        collisionFlags = controller.Move(movement);

        // Recorded after the move for use next frame.
        if (activePlatform != null) {
            activeGlobalPlatformPoint = transform.position;
            activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);
        }

        if (p_animationController != null) {
            // ANIMATION sector
            if (_characterState == CharacterState.Jumping)
            {
                if(!jumpingReachedApex) {
                    p_animationController.TPA_Jump(jumpAnimationSpeed);
                } else {
                    p_animationController.TPA_Fall(landAnimationSpeed);
                }
            }
            else {
                // Idle when either intended or actual speed is below about 0.32, the square root
                // of 0.1.
                if ((moveDirection * moveSpeed).sqrMagnitude < 0.1f
                    || controller.velocity.sqrMagnitude < 0.1f
                ) {
                    p_animationController.TPA_Idle();
                }
                else {
                    if(_characterState == CharacterState.Running) {
                        // Animation speed follows the actual velocity, capped at the state's
                        // maximum.
                        p_animationController.TPA_Run(
                            Mathf.Clamp(controller.velocity.magnitude, 0.0f, runMaxAnimationSpeed)
                        );
                    }
                    else if(_characterState == CharacterState.Trotting) {
                        p_animationController.TPA_Trot(
                            Mathf.Clamp(controller.velocity.magnitude, 0.0f, trotMaxAnimationSpeed)
                        );
                    }
                    else if(_characterState == CharacterState.Walking) {
                        p_animationController.TPA_Walk(
                            Mathf.Clamp(controller.velocity.magnitude, 0.0f, walkMaxAnimationSpeed)
                        );
                    }
                }
            }
        }
		
        // Set rotation to the move direction

        if (IsGrounded()) {
            // When grounded, the character keeps facing moveDirection even while stopped.
            transform.rotation = Quaternion.LookRotation(moveDirection);
        }
        else {
            Vector3 xzMove = movement;
            xzMove.y = 0;
            // Skips near-zero horizontal motion, which has no usable look direction.
            if (xzMove.sqrMagnitude > 0.001f) {
                transform.rotation = Quaternion.LookRotation(xzMove);
            }
        }

        // We are in jump mode but just became grounded
        if(IsGrounded()) {
            lastGroundedTime = Time.time;
            inAirVelocity = Vector3.zero;

            // Reached only on the first grounded frame after a jump.
            if(jumping) {
                jumping = false;
                SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);
                if ( p_animationController != null) {
                    p_animationController.TPA_Land();
                }
            }
        }
    }

    void
    OnControllerColliderHit(ControllerColliderHit hit) {
        // Hits while moving upward never select a platform.
        if (hit.moveDirection.y > 0.01f) {
            return;
        }
		// Only near-vertical downward hits on surfaces sloping less than about 26° count as
		// platforms.
		if (hit.moveDirection.y < -0.9f) {
			if (hit.normal.y > 0.9f) {
                activePlatform = hit.collider.transform;
			}
		}
    }

    public float
    GetSpeed () {
        return moveSpeed;
    }

    public bool
    IsJumping () {
        return jumping;
    }

    public bool
    IsGrounded () {
        return (collisionFlags & CollisionFlags.CollidedBelow) != 0;
    }

    public Vector3
    GetDirection () {
        return moveDirection;
    }

    public bool
    IsMovingBackwards () {
        return movingBack;
    }

    public float
    GetLockCameraTimer () {
        return lockCameraTimer;
    }

    public bool
    IsMoving () {
        // Uses the summed raw axes against 0.5. This differs from the per-axis 0.1 threshold
        // behind the isMoving field.
        return Mathf.Abs(InputManager.GetAxisRaw("Vertical")) + Mathf.Abs(InputManager.GetAxisRaw("Horizontal")) > 0.5;
    }

    public bool
    HasJumpReachedApex () {
        return jumpingReachedApex;
    }

    public bool
    IsGroundedWithTimeout () {
        return lastGroundedTime + groundedTimeout > Time.time;
    }

    public void 
    Reset () {
        // Unity calls Reset when the component is added or reset in the editor.
        gameObject.tag = "Player";
    }

    public Transform
    GetActivePlatform() {
        return activePlatform;
    }

    public void 
    JumpOff(Vector3 velocity) {
        // Only the x component is kept. For example, (3,5,2) becomes (3,0,0) with moveSpeed 3; a
        // zero x keeps the facing.
        velocity.y = 0.0f;
        velocity.z = 0.0f;

        if (velocity.x != 0.0f)
            moveDirection = velocity.normalized;
        moveSpeed = Mathf.Abs(velocity.x);

        inAirVelocity = velocity;
        transform.rotation = Quaternion.LookRotation(moveDirection);

        verticalSpeed = CalculateJumpVerticalSpeed(jumpHeight);
        // Off the ground from now, so the next ApplyGravity keeps the jump's speed.
        collisionFlags = CollisionFlags.None;
		
        SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
    }
}
