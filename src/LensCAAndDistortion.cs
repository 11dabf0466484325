/*
 * Camera image effect that blits each rendered frame through a material built lazily from
 * LensShader, or copies the frame unchanged when no shader is set. It disables itself where image
 * effects are unsupported.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof(Camera))]
[AddComponentMenu ("Image Effects/Lens CA And Distortion")]  
public class LensCAAndDistortion : MonoBehaviour
{
	
	
	public Shader LensShader = null;
	private Material curMaterial;
	
	
	Material material {
		get {
			if (curMaterial == null) {
				curMaterial = new Material (LensShader);
				// HideAndDontSave keeps the material out of the scene and its saves, so OnDisable
				// must destroy it explicitly.
				curMaterial.hideFlags = HideFlags.HideAndDontSave;
			}
			return curMaterial;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		if (!SystemInfo.supportsImageEffects) {
			enabled = false;
		}
	}
	
	void OnRenderImage (RenderTexture sourceTexture, RenderTexture destTexture)
	{
		if (LensShader != null) {
			Graphics.Blit (sourceTexture, destTexture, material);
		} else {
			Graphics.Blit (sourceTexture, destTexture);
		}

	}
	
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	
	void OnDisable ()
	{
		if (curMaterial) {
			DestroyImmediate (curMaterial);
		}
	}
}
