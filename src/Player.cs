/*
 * Moves a character through a CharacterController along the x axis, combining smoothed horizontal
 * input, gravity, buffered and variable-height jumps, and carry from platforms it stands on.
 * Update records the jump press, then calls UpdateSmoothedMovementDirection, ApplyGravity and
 * ApplyJumping in that order, all writing into the nested movement and jump state objects, before
 * turning the summed velocity into one Move call. Jump start, apex and landing are announced by
 * SendMessage, and DidJump in this class receives the first one to record the jump. Spawn puts the
 * character at the current checkpoint and moves the camera with it.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public Transform moveArea;
    public Transform heldObject;
    public Transform[] spawnPointsPos;
    public Transform cameraPos;
    
    /// <summary>
    /// Per-frame displacement passed to controller.Move: the velocity sum already multiplied by
    /// Time.deltaTime.
    /// </summary>
    public Vector3 currentMovementOffset;
    
    PlayerMovement movement;
    PlayerJump jump;
    
    CharacterController controller;
    /// <summary>
    /// Platform landed on during the last Move, set by OnControllerColliderHit; the two points
    /// below hold where the character sat on it, in platform-local and world space, so the next
    /// frame can follow the platform's motion.
    /// </summary>
    Transform activePlatform;
    Vector3 activeLocalPlatformPoint;
    Vector3 activeGlobalPlatformPoint;
    /// <summary>
    /// Platform speed in units per second, copied into inAirVelocity on takeoff so the platform's
    /// motion carries into the jump.
    /// </summary>
    Vector3 lastPlatformVelocity;

    public bool canControl = true;

    void Awake()
    {
        movement = new PlayerMovement();
        jump = new PlayerJump();

        controller = GetComponent<CharacterController>();
        movement.direction = transform.TransformDirection(Vector3.forward);

        // Starts at the camera's x and y, keeping its own depth.
        transform.position = new Vector3(cameraPos.position.x, cameraPos.position.y, transform.position.z);
    }

    void FixedUpdate()
    {
        // Holds the character on the z = 0 plane whatever Move or platform carry did to its depth.
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
    }

    void ApplyJumping()
    {
        // No new jump within repeatTime (0.05 s) of the last jump's start; lastTime starts at -1,
        // so the first jump is never blocked.
        if (jump.lastTime + jump.repeatTime > Time.time)
        {
            return;
        }

        //Jump
        if (controller.isGrounded && jump.enabled && Time.time < jump.lastButtonTime + jump.timeout)
        {
            // A press counts if it came within timeout (0.15 s), so a press just before landing is
            // buffered. Launch speed is sqrt(2·height·gravity): height 1.5 and gravity 60 give
            // about 13.4 units/s, which gravity alone brings to zero exactly 1.5 units up.
            movement.verticalSpeed = CalculateJumpVerticalSpeed(jump.height);
            movement.inAirVelocity = lastPlatformVelocity;
            // Reaches DidJump below, which marks the jump and consumes the buffered press.
            SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
        }
    }

    void ApplyGravity()
    {
        // The held state, unlike the press recorded in Update, drives the variable-height
        // extension.
        bool jumpButton = Input.GetButton("Jump");
        if (!canControl) {
            jumpButton = false;
        }

        //Apex of Jump
        if (jump.jumping && !jump.reachedApex && movement.verticalSpeed <= 0.0)
        {
            // Fires once per jump, on the first frame vertical speed stops being positive.
            jump.reachedApex = true;
            SendMessage("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
        }

        //Variable Jump import
        bool extraPowerJump =
            jump.jumping && 
            movement.verticalSpeed > 0.0f && 
            jumpButton && 
            transform.position.y < jump.lastStartHeight + jump.extraHeight && 
            !IsTouchingCeiling();

        // While rising with the button held, below takeoff height plus extraHeight (1.5) and not
        // under a ceiling, gravity is skipped, so vertical speed stays at its launch value.
        if (extraPowerJump) {
            return;
        }

        //Fall
        if (controller.isGrounded) {
            // On ground the speed is reset to one frame of gravity, not zero, so each Move still
            // pushes down and the controller keeps reporting grounded.
            movement.verticalSpeed = -movement.gravity * Time.deltaTime;
        } else {
            movement.verticalSpeed -= movement.gravity * Time.deltaTime;
        }

        movement.verticalSpeed = Mathf.Max(movement.verticalSpeed, -movement.maxFallSpeed);
    }

    float CalculateJumpVerticalSpeed(float targetJumpHeight)
    {
        return Mathf.Sqrt(2 * targetJumpHeight * movement.gravity);
    }

    void DidJump()
    {
        jump.jumping = true;
        jump.reachedApex = false;
        jump.lastTime = Time.time;
        jump.lastStartHeight = transform.position.y;
        // Moves the press far into the past so the same press can't start another jump after
        // landing.
        jump.lastButtonTime = -10;
    }

    public void UpdateSmoothedMovementDirection()
    {
        float horizontal = Input.GetAxisRaw("Horizontal");
        if (!canControl) {
            horizontal = 0;
        }

        // Input of 0.1 or less counts as none; direction then keeps its last value, so
        // currentSpeed eases to zero along the old direction.
        movement.isMoving = Mathf.Abs(horizontal) > 0.1;
        
        if (movement.isMoving) {
            // Direction keeps the stick's magnitude: horizontal 0.5 while walking gives target
            // speed 2.5 and direction (0.5, 0, 0), so x velocity settles at 1.25.
            movement.direction = new Vector3(horizontal, 0, 0);
        }
        
        if (controller.isGrounded)
        {
            // Smooth the speed based on the current target direction
            float curSmooth = movement.speedSmoothing * Time.deltaTime;

            // Choose target speed
            //* We want to support analog input but make sure you cant walk faster diagonally than just forward or sideways

            float targetSpeed = Mathf.Min(Mathf.Abs(horizontal), 1.0f);
            if (Input.GetButton("Fire3") && canControl) {
                targetSpeed *= movement.runSpeed;
            } else {
                targetSpeed *= movement.walkSpeed;
            }

            // Lerp factor is speedSmoothing·dt: at 20 and a 0.02 s frame, speed closes 40% of the
            // gap to the target each frame.
            movement.currentSpeed = Mathf.Lerp(movement.currentSpeed, targetSpeed, curSmooth);
            movement.hangTime = 0.0f;
        }
        else
        {
            movement.hangTime += Time.deltaTime;

            if (movement.isMoving) {
                // Air control adds inAirControlAcceleration per second in the input's sign
                // direction; letting go in the air drops that velocity at once.
                movement.inAirVelocity += new Vector3(Mathf.Sign(horizontal), 0, 0) * Time.deltaTime * movement.inAirControlAcceleration;
            } else {
                movement.inAirVelocity = Vector3.zero;
            }
        }
    }

    void Update()
    {
        //Input
        if (Input.GetButtonDown("Jump") && canControl) {
            // Only the press time is stored; ApplyJumping accepts it for timeout seconds
            // afterwards.
            jump.lastButtonTime = Time.time;
        }

        // Gravity runs before jumping, so a launch speed set this frame is not reduced before the
        // Move.
        UpdateSmoothedMovementDirection();

        //Gravity
        ApplyGravity();

        //Jump
        ApplyJumping();

        //Stick to Jumpablepaltforms
        if (activePlatform != null)
        {
            // The saved platform point, re-read in world space now, shows how far the platform
            // moved or turned since the last frame; shifting by that difference carries the
            // character along.
            Vector3 newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
            Vector3 moveDistance = newGlobalPlatformPoint - activeGlobalPlatformPoint;
            transform.position = transform.position + moveDistance;
            lastPlatformVelocity = (newGlobalPlatformPoint - activeGlobalPlatformPoint) / Time.deltaTime;
        }
        else {
            lastPlatformVelocity = Vector3.zero;
        }
        // Cleared so only a platform hit during this frame's Move counts as active.
        activePlatform = null;

        //Movement

        // calculate how fast we should be moving
        currentMovementOffset = movement.direction * movement.currentSpeed + new Vector3(0, movement.verticalSpeed, 0) + movement.inAirVelocity;
        currentMovementOffset *= Time.deltaTime;

        // Airborne without air-control velocity, the x step itself eases toward 0 by 2·dt per
        // frame; this changes the per-frame offset, not stored speed.
        if (!controller.isGrounded && movement.inAirVelocity.x == 0) {
            currentMovementOffset.x = Mathf.MoveTowards(currentMovementOffset.x, 0, Time.deltaTime * 2);
        }

        // Moving
        movement.collisionFlags = controller.Move(currentMovementOffset);

        //Stick to Jumpablepaltforms
        if (activePlatform != null)
        {
            // Records the standing point after Move, in world and platform-local space, for next
            // frame's carry.
            activeGlobalPlatformPoint = transform.position;
            activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);
        }

        // Set rotation to the move direction
        if (movement.direction.sqrMagnitude > 0.01)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(movement.direction), Time.deltaTime * movement.rotationSmoothing);
        }

        // We are in jump mode but just became grounded
        if (controller.isGrounded)
        {
            // inAirVelocity is cleared before jumpMoveDirection is built, so that vector is just
            // direction times currentSpeed.
            movement.inAirVelocity = Vector3.zero;
            if (jump.jumping)
            {
                jump.jumping = false;
                SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);

                Vector3 jumpMoveDirection = movement.direction * movement.currentSpeed + movement.inAirVelocity;
                if (jumpMoveDirection.sqrMagnitude > 0.01)
                {
                    movement.direction = jumpMoveDirection.normalized;
                }
            }
        }
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Only a hit moving almost straight down onto a near-upward surface (normal y above 0.9)
        // marks a platform; side and ceiling contacts don't.
        if (hit.moveDirection.y < -0.9 && hit.normal.y > 0.9) {
            activePlatform = hit.collider.transform;
        }
    }

    bool IsMoving()
    { 
        return movement.isMoving; 
    }

    bool IsTouchingCeiling()
    {
        return (movement.collisionFlags & CollisionFlags.Above) != 0;
    }

    public void Spawn() {
        movement.verticalSpeed = 0;
        // checkPoint is 1-based: checkpoint 1 uses spawnPointsPos[0]. Vertical speed is zeroed so
        // a fall doesn't continue after respawn.
        transform.position = spawnPointsPos[MyGameManager.checkPoint-1].position;
        // Camera moves to the spawn x and 3 units above the character, keeping its depth.
        cameraPos.transform.position = new Vector3(spawnPointsPos[MyGameManager.checkPoint-1].position.x, transform.position.y + 3, cameraPos.transform.position.z);
    }

    /// <summary>
    /// Tuning values and per-frame motion state shared by the methods above; speeds in units per
    /// second.
    /// </summary>
    class PlayerMovement
    {
        public float walkSpeed = 5;
        public float runSpeed = 10;
        public float gravity = 60;
        public float maxFallSpeed = 50;
        public float speedSmoothing = 20;
        public Vector3 direction = Vector3.zero;
        public float currentSpeed;
        public float verticalSpeed;
        public Vector3 inAirVelocity = Vector3.zero;
        public float rotationSmoothing = 10;

        public float inAirControlAcceleration = 1;

        public CollisionFlags collisionFlags;

        public bool isMoving;

        public float hangTime;
    }

    /// <summary>
    /// Jump tuning and the state of the current jump; times are Time.time values in seconds.
    /// </summary>
    class PlayerJump
    {
        public bool jumping;
        public bool reachedApex;

        public float lastStartHeight;

        public bool enabled = true;
        public float height = 1.5f;
        public float extraHeight = 1.5f;
        public float repeatTime = 0.05f;
        public float timeout = 0.15f;

        public float lastButtonTime = -10;
        public float lastTime = -1;
    }
}
