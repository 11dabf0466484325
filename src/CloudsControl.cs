/*
 * Drifts the object on its local x and z axes at set per-second speeds that do not depend on frame
 * rate.
 */
using UnityEngine;

public class CloudsControl : MonoBehaviour 
{
	[Range(-10.0f, 10.0f)]
	public float cloudsMoveSpeed_x;

	[Range(-10.0f, 10.0f)]
	public float cloudsMoveSpeed_z;
	
	void Update () 
	{
		gameObject.transform.Translate (cloudsMoveSpeed_x*Time.deltaTime, 0.0f, cloudsMoveSpeed_z*Time.deltaTime);
	}
}
