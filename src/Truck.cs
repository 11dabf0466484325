/*
 * Moves a rigidbody truck forward at up to 15 units per second, ramping up over two seconds. It
 * records its displacement each physics step in Moved, which Player adds to its own motion while
 * riding it.
 */
using UnityEngine;

public class Truck : MonoBehaviour {
	private Rigidbody rigidBody;

	public Vector3 Moved = Vector3.zero;
	Vector3 PreviousPosition;

	public float FullSpeed = 0;


	public void Start(){
		// Player matches colliders by the name "Truck", so every truck is renamed on Start.
		name = "Truck";
		rigidBody = GetComponent<Rigidbody>();
		PreviousPosition = rigidBody.position;
	}
	
	private void Update(){

		FullSpeed =Mathf.Clamp01(FullSpeed + Time.deltaTime * 0.5f);
	}
	public void FixedUpdate () {

		Vector3 currentPosition = rigidBody.position;
		Moved = currentPosition - PreviousPosition;
		PreviousPosition = currentPosition;

		// Drives only while upright: upness is the cosine of the tilt, so above 0.2 means tilted
		// less than about 78 degrees.
		float upness = Vector3.Dot(Vector3.up, transform.up);
		if(upness > 0.2f)rigidBody.MovePosition(rigidBody.position + transform.forward * 15 * Time.deltaTime * FullSpeed);
	
	}
}
