/*
 * Drives a rigidbody player that accelerates forward on its own and strafes from keys or on-screen
 * buttons. It can jump only shortly after touching a truck. Touching a "Truck" or "Head" collider
 * records that truck and opens a 0.3 s jump window. Touching "Ground" or dropping below y = 0
 * loses the game, while entering the "Goal" trigger wins and records the clear. Each FixedUpdate
 * caps speed and adds the truck's last step of movement so the player rides along with it.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	private Rigidbody rigidBody;

	/// <summary>
	/// Counts down in FixedUpdate. While it is positive, the player touched a truck within the last
	/// 0.3 s, which allows a jump and stops the landing sound from repeating.
	/// </summary>
	float PlatformJumpDelay;
	/// <summary>
	/// Truck displacement carried into the player's movement; it shrinks by 5% each physics step
	/// after contact ends.
	/// </summary>
	Vector3 PlatformMoved;

	public CanvasJoystick CanvasJoystickMove;
	public HUDgame MyHUDgame;

	public Vector3 TargetForward;

	Truck CurrentTruck;
	public float CurrentTime = 0;
	float TimeTillPlayLand = 0;
	public float FullSpeed = 0;


	[SerializeField]
	private float directionChangeSpeed = 5f;

	void PlayLandAudio(){
		// Limits landing sounds to at most one every 0.2 s.
		if(TimeTillPlayLand <= 0){
			AudioGun.Shoot(AudioGun.Instance.acLand, Random.Range(.92f,1.05f),0.4f);
			TimeTillPlayLand = 0.2f;
		}
	}

	void PlayDeathAudio(){
		AudioGun.Shoot(AudioGun.Instance.acDeath, Random.Range(.92f,1.05f),0.7f);
	}

	public void Start(){
		rigidBody = GetComponent<Rigidbody>();
		TargetForward = transform.forward;
	}

	public void OnTriggerEnter(Collider other){
		HandleTrigger(other);
	}

	public void OnTriggerStay(Collider other){
		HandleTrigger(other);
	}

	public void OnCollisionStay(Collision hit){
		HandleCollision(hit);
	}

	public void OnCollisionEnter(Collision hit){
		HandleCollision(hit);
	}

	void HandleTrigger(Collider other){
		if(other.name.Equals("Goal")){
			if(GameStateManager.CurrentState == GAME_STATE.GAME){
				GameStateManager.SetState(GAME_STATE.WIN);
				HUDmenu.OnClearLevel();
				MyHUDgame.InitGameWinHUD(CurrentTime);
			}

		}
		if(other.name.Contains("Direction")){
			if(GameStateManager.CurrentState == GAME_STATE.GAME){
				TargetForward = other.transform.forward;
			}
		}
	}

	void HandleCollision(Collision hit){
		if(hit.collider.name.Contains("Truck")){

			// Plays the sound only once the window has expired, so OnCollisionStay on every step
			// does not replay it while the player rests on a truck.
			if(PlatformJumpDelay <= 0)PlayLandAudio();
			PlatformJumpDelay = 0.3f;
			CurrentTruck = hit.transform.GetComponent<Truck>();
			
		}else if(hit.collider.name.Contains("Head")){
			if(PlatformJumpDelay <= 0)PlayLandAudio();
			
			PlatformJumpDelay = 0.3f;
			// "Head" colliders are children of the truck, so the Truck component is read from the
			// collider's parent.
			CurrentTruck = hit.collider.transform.parent.GetComponent<Truck>();
			
		}else if(hit.collider.name.Contains("Ground")){
			SetGameLose();
		}

	}

	void SetGameLose(){
		// The state check makes losing one-shot: once LOSE is set, further ground contact or
		// falling plays no more audio and shows no more interstitials.
		if(GameStateManager.CurrentState == GAME_STATE.GAME){
			PlayDeathAudio();
			GameStateManager.SetState(GAME_STATE.LOSE);


            AdManager.ShowInterstitial();
		}
	}

	private void Update()
    {
		// Ramps from 0 to 1 over 2 seconds, at 0.5 per second.
		FullSpeed = Mathf.Clamp01(FullSpeed + Time.deltaTime * 0.5f);
		TimeTillPlayLand -= Time.deltaTime;
		CurrentTime += Time.deltaTime;

        transform.forward = Vector3.Lerp(transform.forward, TargetForward, Time.deltaTime * directionChangeSpeed);
    }
	public void FixedUpdate () {

		if(transform.position.y < 0){
			SetGameLose();
		}

		Vector3 strafeDirection = Vector3.zero;
		if(GameStateManager.CurrentState == GAME_STATE.GAME){
			if((Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)))
				strafeDirection -= transform.right;
			if((Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)))
				strafeDirection += transform.right;

		}

		if(MyHUDgame.SmartButtonLeft.IsHeld){
			strafeDirection -= transform.right;
		}
		if(MyHUDgame.SmartButtonRight.IsHeld){
			strafeDirection += transform.right;
		}

		PlatformJumpDelay -= Time.deltaTime;
		if(MyHUDgame.SmartButtonJump.IsHeld || Input.GetKey(KeyCode.J) || Input.GetKey(KeyCode.Space)){
			if(PlatformJumpDelay > 0){
				rigidBody.AddForce(new Vector3(0,300,0));
				// Closing the window stops a held jump button from adding 300 upward force on
				// every step of the 0.3 s window.
				PlatformJumpDelay = 0;
			}
		}


		rigidBody.AddForce(transform.forward * 200 * FullSpeed);


		float MaximumSpeed = 20;

		Vector3 velocity = rigidBody.velocity;
		float velU = velocity.y;
		velocity.y = 0;
		// Horizontal speed is capped at 20 and vertical speed separately at ±12. For example, a
		// horizontal velocity of (30, 0, 40) has magnitude 50 and scales to (12, 0, 16).
		velU = Mathf.Clamp(velU,-12,12);
		if(velocity.magnitude > MaximumSpeed)velocity = velocity.normalized * MaximumSpeed;
		velocity.y = velU;
		rigidBody.velocity = velocity;
		if(CurrentTruck != null)PlatformMoved = CurrentTruck.Moved;
		// Cleared every step, so only a collision that repeats next step keeps the truck. After
		// that, PlatformMoved decays, reaching about 0.36 of its value after 20 steps.
		CurrentTruck = null;


		// Strafing moves 7 units per second sideways, on top of the truck's carried displacement.
		rigidBody.MovePosition(rigidBody.position + strafeDirection * Time.deltaTime * 7 + PlatformMoved);
		PlatformMoved *= 0.95f;
	
	}
}
