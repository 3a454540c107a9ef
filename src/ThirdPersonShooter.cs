using System;
using UnityEngine;
/// <summary>
/// Move below needs a CharacterController.
/// </summary>
[RequireComponent (typeof (CharacterController))]
public class ThirdPersonShooter : MonoBehaviour {
	private bool inAirJump;
	public float walkMaxAnimationSpeed = 0.75f;
	public float trotMaxAnimationSpeed = 1.0f;
	public float runMaxAnimationSpeed = 1.0f;
	public float jumpAnimationSpeed = 1.0f;
	public float landAnimationSpeed = 1.0f;
	public AudioClip[] jump;
	public GameObject mouth1;
	public GameObject mouth2;
	private Animation _animation;
	
	public float walkSpeed = 2.0f;

	public float inAirControlAcceleration = 3.0f;
	
	public float jumpHeight = 0.5f;
	
	public float gravity = 20.0f;
	
	public float speedSmoothing = 10.0f;
	public float rotateSpeed = 500.0f;
	public float trotAfterSeconds = 3.0f;
	
	public bool canJump = true;
	public bool canInAirJump = true;
	
	/// <summary>
	/// Minimum gap after a jump before another can start.
	/// </summary>
	private float jumpRepeatTime = 0.05f;
	/// <summary>
	/// A Jump press is buffered for 0.15 s and still triggers if the player lands within that time.
	/// </summary>
	private float jumpTimeout = 0.15f;
	private float groundedTimeout = 0.25f;

	public GameObject dust;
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
	private bool jumpingReachedApex = false; 
	
	// Are we moving backwards (This locks the camera to not do a 180 degree spin)
	private bool movingBack = false; 
	// Is the user pressing any keys?
	private bool isMoving = false; 
	
	
	// Last time the jump button was clicked down
	private float lastJumpButtonTime = -10.0f; 
	// Last time we performed a jump
	private float lastJumpTime = -1.0f; 
	private Vector3 inAirVelocity = Vector3.zero; 
	private float lastGroundedTime = 0.0f; 

	private bool isControllable = true;
	
	void Awake () {
		moveDirection = transform.TransformDirection(Vector3.forward);
	}
	
	void UpdateSmoothedMovementDirection () {
		Transform cameraTransform = Camera.main.transform;
		bool grounded = IsGrounded();
		
		// Forward vector relative to the camera along the x-z plane	
		Vector3 forward = cameraTransform.TransformDirection(Vector3.forward);
		forward.y = 0;
		forward = forward.normalized;
		
		// Right vector relative to the camera
		// Always orthogonal to the forward vector
		Vector3 right = new Vector3(forward.z, 0, -forward.x);
		
		float v = Input.GetAxisRaw("Vertical");
		float h = Input.GetAxisRaw("Horizontal");
		
		// Are we moving backwards or looking backwards
		if (v < -0.2f)
			movingBack = true;
		else
			movingBack = false;
		
		bool wasMoving = isMoving;
		isMoving = Mathf.Abs (h) > 0.1f || Mathf.Abs (v) > 0.1f;
		
		// Target direction relative to the camera
		Vector3 targetDirection = h * right + v * forward;
		
			// Lock camera for short period when transitioning moving & standing still
			lockCameraTimer += Time.deltaTime;
			if (isMoving != wasMoving)
				lockCameraTimer = 0.0f; 
			
		
			// We store speed and direction seperately, 
			// so that when the character stands still we still have a valid forward direction
			// moveDirection is always normalized, and we only update it if there is user input.
			if (targetDirection != Vector3.zero) {
				if ((moveSpeed < (walkSpeed * 0.9f)) && (grounded != false)) {
					// if the current speed of the player is smaller than walkSpeed and player is grounded
					// the direction of the player should instantanlie change to the fallowing direction before (moveDirection = targetDirection.normalized;)
					moveDirection = targetDirection.normalized;
					// Forcing z to 0 keeps the player on the side-scrolling plane.
					transform.position = new Vector3(transform.position.x, transform.position.y, 0);
				} else {
					// Smoothly turn the current direction of the player towards the desired direction:
					moveDirection = Vector3.RotateTowards(moveDirection, targetDirection, rotateSpeed * Mathf.Deg2Rad * Time.deltaTime, 1000);
					moveDirection = moveDirection.normalized;
					transform.position = new Vector3(transform.position.x, transform.position.y, 0);
				}
			}
			
			//this emulates the smooth movement while keypressed and smooths out while releasing
			//Gets the size of targetDirection
			float tempSpeed = Mathf.Min(targetDirection.magnitude, 1.0f);
			
			// Pick speed modifier
			tempSpeed *= walkSpeed + GameParameters.speed;
			// Set to 1 here, then overridden to 0 below when slower than 0.3 × walkSpeed (0.6 by
			// default).
			GetComponentInChildren<Animator>().SetInteger("speed", 1);
			mouth1.GetComponent<Animator>().SetInteger("speed", 1);
			mouth2.GetComponent<Animator>().SetInteger("speed", 1);

			// Mathf.Lerp clamps t to 1, so moveSpeed takes tempSpeed in the same frame.
			moveSpeed = Mathf.Lerp(moveSpeed, tempSpeed, 10.0f);
			
			if (moveSpeed < walkSpeed * 0.3f){
				GetComponentInChildren<Animator>().SetInteger("speed", 0);
				mouth1.GetComponent<Animator>().SetInteger ("speed", 0);
			mouth2.GetComponent<Animator>().SetInteger ("speed", 0);
			}
			
			if (IsGrounded()) {
				
				GetComponentInChildren<Animator>().SetBool("jump", false);
			}
	}
	
	void ApplyJumping () {
		
		if (lastJumpTime + jumpRepeatTime > Time.time)
			return;
		// inAirJump is set by ApplyGravity when airborne without jumping, which allows one jump
		// after walking off a ledge. It is cleared on use.
		if (IsGrounded () || inAirJump) {
			inAirJump = false;
			//Apply the current jumping speed
			if (canJump && Time.time < lastJumpButtonTime + jumpTimeout) {
				GetComponentInChildren<Animator>().SetBool("jump",true);
				verticalSpeed = CalculateJumpVerticalSpeed (jumpHeight);
				SendMessage ("DidJump", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void ApplyGravity () {
		if (isControllable)         // don't move player at all if not controllable.
		{
			// Apply gravity
			if (jumping && !jumpingReachedApex && verticalSpeed <= 0.0f) {
				jumpingReachedApex = true;
				SendMessage ("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
			}
			
			if (IsGrounded ())
				verticalSpeed = 0.0f;
			else {
				verticalSpeed -= gravity * Time.deltaTime;
				
				if (!jumping && canInAirJump)
					inAirJump = true;
			}
		}
	}
	
	/// <summary>
	/// v = sqrt(2hg). The defaults 0.5 and 20 give sqrt(20) ≈ 4.47.
	/// </summary>
	float CalculateJumpVerticalSpeed (float targetJumpHeight) {
		// From the jump height and gravity we deduce the upwards speed 
		// for the character to reach at the apex.
		return Mathf.Sqrt (2 * targetJumpHeight * gravity);
	}
	
	/// <summary>
	/// Reached through SendMessage from ApplyJumping. Setting lastJumpButtonTime to -10 consumes
	/// the buffered press. jump needs at least one clip.
	/// </summary>
	void DidJump () {
		jumping = true;
		jumpingReachedApex = false;
		lastJumpTime = Time.time;
		lastJumpButtonTime = -10;
		int index = UnityEngine.Random.Range (0, jump.Length);
		GetComponent<AudioSource> ().PlayOneShot (jump [index]);
	}
	
	void Update () {
		if(GameParameters.start && !GameParameters.dead && !GameParameters.pause){
		if (!isControllable) {
			// kill all inputs if not controllable.
			Input.ResetInputAxes();
		}
		
		if (Input.GetButtonDown ("Jump")) {
			lastJumpButtonTime = Time.time;
		}
		
		// Direction, then gravity, then jump speed are all computed before Move, so a jump acts in
		// the same frame.
		UpdateSmoothedMovementDirection();

		// Apply gravity
		ApplyGravity ();
		
		// Apply jumping logic
		ApplyJumping ();
		
		// Calculate actual motion
		Vector3 movement = moveDirection * moveSpeed + new Vector3 (0, verticalSpeed, 0) + inAirVelocity;
		movement *= Time.deltaTime;
		
		// Move the controller
		CharacterController controller = GetComponent<CharacterController> ();
		collisionFlags = controller.Move (movement);
		
		// Set rotation to the move direction
		transform.rotation = Quaternion.LookRotation (moveDirection);
		// Grounded reflects the flags from the Move just made.
		if (IsGrounded ()) {
			lastGroundedTime = Time.time;
			inAirVelocity = Vector3.zero;
			if (jumping) {
			GetComponentInChildren<Animator>().SetBool("jump", false);
				jumping = false;
				SendMessage ("DidLand", SendMessageOptions.DontRequireReceiver);
			}
		}
		} else if (!GameParameters.start && !GameParameters.inMenu && Input.GetButtonDown ("Jump")) {
						GameParameters.start = true;
		} 

		// for restart level
		if (GameParameters.dead && GameParameters.start && Input.GetButtonDown ("Start")) {
			// Static parameters are reset before reload because they survive a scene load.
			GameParameters.resetParameters ();
			Application.LoadLevel ("Testlevel");
		}
		
		// when in InfoScreen press a button to close
		if (GameParameters.inMenu && Input.GetButtonDown ("Start")) {
			GameParameters.inMenu=false;
		}

		// When dead there is no input; only gravity moves the body.
		if(GameParameters.dead)
		  {
          // Apply gravity
	        if (IsGrounded ())
			verticalSpeed = 0.0f;
	       else
		   verticalSpeed -= gravity * Time.deltaTime;
		
	
	
	        // Calculate actual motion
			Vector3 movement = new Vector3 (0, verticalSpeed, 0) + inAirVelocity;
		    movement *= Time.deltaTime;
		
		  // Move the controller
			CharacterController controller = GetComponent<CharacterController> ();
			collisionFlags = controller.Move (movement);
          }
		//pause
		if(GameParameters.start && !GameParameters.dead){
			// Start is also used for restart and for closing the info screen. The pause toggle
			// applies only while alive and started.
			if(Input.GetKeyDown (KeyCode.P) || Input.GetButtonDown ("Start")){
		     if(GameParameters.pause){
					GameParameters.pause=false;
					// StartPlayback puts an Animator into playback mode, which halts normal
					// animation, so pausing calls StartAnimations and resuming calls this.
					PauseAnimations();
					GetComponent<MakeSomeNoise>().StartParticle();
				}
			else{
					GameParameters.pause=true;
					StartAnimations();
					GetComponent<MakeSomeNoise>().PauseParticle();
				}
		
			}
		}
		
	}
	

	
	public void PauseAnimations(){
		GetComponentInChildren<Animator>().StopPlayback ();
		mouth1.GetComponent<Animator>().StopPlayback ();
		mouth2.GetComponent<Animator>().StopPlayback ();
	}
	
	public void StartAnimations(){
		GetComponentInChildren<Animator>().StartPlayback();
		mouth1.GetComponent<Animator>().StartPlayback();
		mouth2.GetComponent<Animator>().StartPlayback();
	}

	void OnControllerColliderHit(ControllerColliderHit hit)	{
		Rigidbody body = hit.collider.attachedRigidbody;
		// no rigidbody
		if (body == null || body.isKinematic)
			return;
		// Any non-kinematic body hit is placed 2 units along +x from the player.
		body.transform.position = transform.position + new Vector3(2,0,0);
	}
	
	float GetSpeed () {
		return moveSpeed;
	}
	
	bool IsJumping () {
		return jumping;
	}
	
	bool IsGrounded () {
		// False until the first Move has returned flags.
		return (collisionFlags & CollisionFlags.CollidedBelow) != 0;
	}
	
	Vector3 GetDirection () {
		return moveDirection;
	}
	
	bool IsMovingBackwards () {
		return movingBack;
	}
	
	float GetLockCameraTimer () {
		return lockCameraTimer;
	}
	
	bool IsMoving () {
		return Mathf.Abs(Input.GetAxisRaw("Vertical")) + Mathf.Abs(Input.GetAxisRaw("Horizontal")) > 0.5f;
	}
	
	bool HasJumpReachedApex () {
		return jumpingReachedApex;
	}
	
	bool IsGroundedWithTimeout () {
		return lastGroundedTime + groundedTimeout > Time.time;
	}
	
	/// <summary>
	/// Editor callback. The "Player" tag is what RemoveCombination and newRecord look for.
	/// </summary>
	void Reset () {
		gameObject.tag = "Player";
	}
}
