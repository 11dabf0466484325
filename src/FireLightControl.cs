/*
 * Flickers a Light by sampling Perlin noise over time on a random row, then mapping the sample
 * between the minimum and maximum intensity.
 */
using UnityEngine;

public class FireLightControl : MonoBehaviour 
{
	Light fireLight;
	float randomValue;
	
	[Range(0.0f, 8.0f)]
	public float minIntensity = 1.5f;
	
	[Range(0.0f, 8.0f)]
	public float maxIntensity = 2.5f;

	void Start()
	{
		fireLight = GetComponent<Light> ();
		randomValue = Random.Range (0.0f, 65000.0f);
	}

	void Update()
	{
		float noise = Mathf.PerlinNoise (randomValue, Time.time);
		fireLight.intensity = Mathf.Lerp (minIntensity, maxIntensity, noise);
	}
}
