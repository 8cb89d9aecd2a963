/*
 * Drives a CharacterController along x from horizontal input, with ramped acceleration, a
 * fixed-speed jump, gravity, ceiling stops and carry from platforms landed on. Each Update first
 * picks an animation for the two animation planes from grounded, input, running and holding state
 * and paces footstep sounds, then smooths input, starts any jump, builds the velocity and moves.
 * Vertical speed lives in airSpeed and is updated after the Move from the resulting collision
 * state, so each frame's Move uses the value set the frame before. Spawn hides the character and
 * plays a death effect, and SpawnIE restores it at the current checkpoint 1.5 s later.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CharacterController))]
public class PlayerMovement : MonoBehaviour {
    private CharacterController controller;
    /// <summary>
    /// Smoothed input in -1..1 that ramps toward the raw input; moveDirection.x is built from it.
    /// </summary>
    private float appliedMove;
    private float input;
    /// <summary>
    /// Vertical speed in units per second, positive up: set by Jump, lowered by gravity, zeroed on
    /// a new ceiling hit.
    /// </summary>
    private float airSpeed;
    private bool jumping;
    private bool jumpButton;
    private Vector3 lookDirection;
    /// <summary>
    /// Set from Fire3 only while grounded, so the run or walk choice holds through a jump.
    /// </summary>
    private bool isRunning;
    private bool isMoving;
    private AnimationScript animScript1;
    private AnimationScript animScript2;
    private PlayerHold holdScript;
    public float rotationSmoothing = 10;
    public float gravity = 50;
    public float speed = 5;
    public float jumpSpeed = 15;
    private Vector3 moveDirection = Vector3.zero;
    public bool canControl = true;
    public float runSpeed = 7.5f;
    public Transform[] spawnPointsPos;
    public Transform cameraPos;
    private Transform activePlatform;
    private Vector3 activeLocalPlatformPoint;
    private Vector3 activeGlobalPlatformPoint;
    /// <summary>
    /// While true, Update pins the character's y to the camera's during the respawn delay.
    /// </summary>
    private bool locked;
    public AudioClip[] walkSounds;
    private bool playWalkS;
    private float walkSTimer;
    /// <summary>
    /// Above-collision flag from before the latest Move, so a ceiling hit is acted on only on the
    /// frame it begins.
    /// </summary>
    private CollisionFlags lastAbove;
    void Awake() {
		// Needs a main camera and scene objects named moveArea, animPlane1, animPlane2 and
		// Hitbox_player; Find returns null for a missing name and the chained GetComponent call
		// then throws.
		cameraPos = Camera.main.transform;
		if (GameObject.Find("moveArea").GetComponent<CameraSwitchTrigger>().Debug) {
			transform.position = new Vector3(cameraPos.position.x, cameraPos.position.y, transform.position.z);
		}
		controller = GetComponent<CharacterController>();
        // A yaw of 90 degrees faces +x at start.
        transform.eulerAngles = new Vector3(0, 90, 0);
        animScript1 = GameObject.Find("animPlane1").GetComponent<AnimationScript>();
        animScript2 = GameObject.Find("animPlane2").GetComponent<AnimationScript>();
        holdScript = GameObject.Find("Hitbox_player").GetComponent<PlayerHold>();
    }
    private void Jump() {
        // jumpButton comes from GetButtonDown, so a jump starts only on the press frame and only
        // while grounded.
        if (jumpButton && controller.isGrounded) {
            jumping = true;
            airSpeed = jumpSpeed;
        }
    }
	void Update () {
        if (canControl) {
            // Axis is negated here and again when building moveDirection.x: pressing right (axis
            // 1) gives input -1, appliedMove heading to -1, and a positive x velocity.
            input = -Input.GetAxisRaw("Horizontal");
            jumpButton = Input.GetButtonDown("Jump");
        } else {
            input = 0;
            jumpButton = false;
        }
        //Play animation every frame
        //First run
        if (isRunning && controller.isGrounded && input != 0 && !holdScript.holdingObject) {
            animScript1.Play("Run_noHold");
            animScript2.Play("Run_noHold");
            playWalkS = true;
        } else if (!isRunning && controller.isGrounded && input != 0 && !holdScript.holdingObject) { //Walk
            animScript1.Play("Walk_noHold");
            animScript2.Play("Walk_noHold");
            playWalkS = true;
        } else if (isRunning && controller.isGrounded && input != 0 && holdScript.holdingObject) { //Run_Hold
            animScript1.Play("Run_Hold");
            animScript2.Play("Run_Hold");
            playWalkS = true;
        } else if (!isRunning && controller.isGrounded && input != 0 && holdScript.holdingObject) { //Walk_Hold
            animScript1.Play("Walk_Hold");
            animScript2.Play("Walk_Hold");
            playWalkS = true;
        }
        if (controller.isGrounded && input == 0 && !holdScript.holdingObject) { 
            animScript1.Play("Idle_noHold");
            animScript2.Play("Idle_noHold");
            playWalkS = false;
        } else if (controller.isGrounded && input == 0 && holdScript.holdingObject) {
            animScript1.Play("Idle_Hold");
            animScript2.Play("Idle_Hold");
            playWalkS = false;
        }
        if (controller.isGrounded && jumpButton && !holdScript.holdingObject) {
            animScript1.Play("Jump_noHold");
            animScript2.Play("Jump_noHold");
            playWalkS = false;
        } else if (controller.isGrounded && jumpButton && holdScript.holdingObject) {
            animScript1.Play("Jump_Hold");
            animScript2.Play("Jump_Hold");
            playWalkS = false;
        }
        // Falling shows during a jump as soon as airSpeed turns negative; without a jump it waits
        // for airSpeed below -5, about 0.1 s of free fall at gravity 50.
        if (!controller.isGrounded && !holdScript.holdingObject && ((airSpeed < 0 && jumping) || (airSpeed < -5 && !jumping))) {
            animScript1.Play("Fall_noHold");
            animScript2.Play("Fall_noHold");
            playWalkS = false;
        }
        if (!controller.isGrounded && holdScript.holdingObject && ((airSpeed < 0 && jumping) || (airSpeed < -5 && !jumping))) {
            animScript1.Play("Fall_Hold");
            animScript2.Play("Fall_Hold");
            playWalkS = false;
        }
        //Play walking or running sounds every frame
        if (playWalkS) {
            walkSTimer += Time.deltaTime;
            if (isRunning && walkSTimer > 0.15f) {
                PlaySound(walkSounds[Random.Range(0, walkSounds.Length)], transform, 1, false);
                walkSTimer = 0;
            } else if (isMoving && walkSTimer > 0.3f) {
                PlaySound(walkSounds[Random.Range(0, walkSounds.Length)], transform, 1, false);
                walkSTimer = 0;
            }
        }
        isMoving = Mathf.Abs(input) > 0.1;
        //smooth the input between frames
        if (input != 0) {
            // With input, appliedMove changes by 5 per second, so 0 to full takes 0.2 s. Without
            // input it returns to 0 at 2.5 per second from either side, clamped so it never
            // crosses zero; from -1 that takes 0.4 s.
            appliedMove += input * 5 * Time.deltaTime;
            appliedMove = Mathf.Clamp(appliedMove, -1, 1);
        } else if (appliedMove < 0) {
            appliedMove += 2.5f * Time.deltaTime;
            appliedMove = Mathf.Clamp(appliedMove, -1, 0);
        } else {
            appliedMove -= 2.5f * Time.deltaTime;
            appliedMove = Mathf.Clamp(appliedMove, 0, 1);
        }
        Jump(); //check for jumping
        //stay with the platform
        if (activePlatform != null) {
            // Shifts the character by how far its saved point on the platform moved since the last
            // frame.
            Vector3 newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
            Vector3 moveDistance = newGlobalPlatformPoint - activeGlobalPlatformPoint;
            transform.position = transform.position + moveDistance;
        }
        // Cleared before Move; OnControllerColliderHit sets it again if this Move lands on a
        // platform.
        activePlatform = null;
        if (controller.isGrounded) {
            // Fire3 picks runSpeed (7.5) over speed (5); in the air the latched isRunning decides.
            if (Input.GetButton("Fire3") && canControl) {
                moveDirection.x = -appliedMove * runSpeed;
                isRunning = true;
            } else {
                moveDirection.x = -appliedMove * speed;
                isRunning = false;
            }
        } else if (!controller.isGrounded && isRunning) {
            moveDirection.x = -appliedMove * runSpeed;
        } else if (!controller.isGrounded && !isRunning) {
            moveDirection.x = -appliedMove * speed;
        }
        //see which way the player is facing
        if (isMoving && input != 0) {
            lookDirection = new Vector3(input, 0, 0);
        }
        // Vertical velocity is limited to -50..15, so the jumpSpeed of 15 passes unchanged.
        moveDirection.y = Mathf.Clamp(airSpeed, -50, 15); //limit the air speed
        lastAbove = controller.collisionFlags & CollisionFlags.Above;
        controller.Move(moveDirection * Time.deltaTime); //move according in the input
        //reset jumping when grounded
        if (controller.isGrounded) {
            jumping = false;
            // Grounded: ends the jump and sets one frame of gravity downward instead of zero, so
            // the next Move still presses into the floor.
            airSpeed = -gravity * Time.deltaTime;
		//check if player hit his head on something
        } else if (lastAbove == 0 && (controller.collisionFlags & CollisionFlags.Above) != 0) {
            // A new ceiling contact stops the rise at once; gravity takes over next frame.
            airSpeed = 0;
        //make the player fall
        } else if (!controller.isGrounded) {
            airSpeed -= gravity * Time.deltaTime;
        }
        //stay with the platform
        if (activePlatform != null) {
            // Stores the character's point on the platform, world and local, for next frame's
            // carry.
            activeGlobalPlatformPoint = transform.position;
            activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);
        }
		//rotate the player if the movedirection is bigger then a certain value
        if (moveDirection.sqrMagnitude > float.Epsilon && input != 0) {
            // Faces -lookDirection, which is the direction of travel, easing by
            // rotationSmoothing·dt.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(-lookDirection), Time.deltaTime * rotationSmoothing);
        }
        if (locked) {
            transform.position = new Vector3(transform.position.x, cameraPos.position.y, transform.position.z);
        }
    }
    public void Spawn() {
        // Hides both animation planes, spawns the death effect, then disables control and pins
        // height until SpawnIE finishes.
        animScript1.transform.GetComponent<MeshRenderer>().enabled = false;
        animScript2.transform.GetComponent<MeshRenderer>().enabled = false;
        Instantiate(Resources.Load("_Prefabs/Death_particle"), transform.position, transform.rotation);
        canControl = false;
        locked = true;
        StartCoroutine(SpawnIE());
    }
    IEnumerator SpawnIE() {
        yield return new WaitForSeconds(1.5f);
        airSpeed = 0;
        // checkPoint is 1-based: checkpoint 1 uses spawnPointsPos[0]. The camera keeps its x and
        // moves to 2 units above the character.
        transform.position = spawnPointsPos[MyGameManager.checkPoint - 1].position;
        cameraPos.transform.position = new Vector3(cameraPos.position.x, transform.position.y + 2, cameraPos.transform.position.z);
        canControl = true;
        locked = false;
        animScript1.transform.GetComponent<MeshRenderer>().enabled = true;
        animScript2.transform.GetComponent<MeshRenderer>().enabled = true;
    }
    private void PlaySound(AudioClip sound, Transform tf, float clipVolume, bool loop) {
        GameObject sndObj = new GameObject("Temporary GameObject (Sound)");
        AudioSource src = sndObj.AddComponent<AudioSource>();
        src.clip = sound;
        src.audio.volume = clipVolume;
        src.audio.pitch = 1;
        src.loop = loop;
        // Parented to tf so the sound follows it; a non-looping clip's object is destroyed 0.1 s
        // after the clip ends, a looping one is kept.
        sndObj.transform.parent = tf;
        sndObj.transform.position = tf.position;
        src.Play();
        if (!loop) {
            Destroy(sndObj, sound.length + 0.1f);
        }
    }
    void OnControllerColliderHit(ControllerColliderHit hit) {
        // Only a near-vertical downward hit on an upward-facing surface selects a platform.
        if (hit.moveDirection.y < -0.9 && hit.normal.y > 0.9) {
            activePlatform = hit.collider.transform;
        }
    }
    /// <summary>
    /// Accessors exposing the private jump, movement and input state to other components.
    /// </summary>
    public bool JumpButton {
        get {
            return this.jumpButton;
        }
        set {
            jumpButton = value;
        }
    }
    public bool Jumping {
        get {
            return this.jumping;
        }
        set {
            jumping = value;
        }
    }
    public Vector3 MoveDirection {
        get {
            return this.moveDirection;
        }
        set {
            moveDirection = value;
        }
    }
    public float Airspeed {
        get {
            return this.airSpeed;
        }
        set {
            airSpeed = value;
        }
    }
    public float _Input {
        get {
            return this.input;
        }
        set {
            input = value;
        }
    }
}
