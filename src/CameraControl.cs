/*
 * Slides the object along its local axes at set per-second speeds, scaled by frame time so the
 * movement does not depend on frame rate.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour 
{
	[Range(-10.0f, 10.0f)]
	public float cameraMoveSpeed_x;
	
	[Range(-10.0f, 10.0f)]
	public float cameraMoveSpeed_y;
	
	[Range(-10.0f, 10.0f)]
	public float cameraMoveSpeed_z;

	
	void Update () 
	{
		gameObject.transform.Translate (cameraMoveSpeed_x*Time.deltaTime, cameraMoveSpeed_y*Time.deltaTime, cameraMoveSpeed_z*Time.deltaTime);
	}
}
