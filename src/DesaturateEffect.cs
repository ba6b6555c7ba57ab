/*
 * Camera image effect that blits each frame through a material built from desaturateShader, with
 * saturationAmount passed as _Saturation. On enable it turns itself off where image effects,
 * render textures or depth textures are missing. Each render gets the material through
 * CheckResources, which reuses it while its shader matches; OnDisable destroys it. Without a
 * usable material the frame is copied unchanged.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof(Camera))]
public class DesaturateEffect : MonoBehaviour {
	public Shader desaturateShader = null;
	private Material desaturateMaterial = null;
	public float saturationAmount = 0.9f;
	
	void OnEnable () {
		// Passing true also disables the effect where the Depth render texture format is
		// unsupported.
		CheckSupport(true);
	}
	
	void OnDisable () {
		if (desaturateMaterial) {
			DestroyImmediate (desaturateMaterial);
			desaturateMaterial = null;
		}
	}
	
	/// <summary>
	/// Reuses material while it still uses shader s, otherwise destroys it and builds a new one;
	/// returns null when the shader is missing or unsupported.
	/// </summary>
	public Material CheckShaderAndCreateMaterial (Shader s, Material material) {
		if (material && material.shader == s) {
			return material;
		}
		if (material) {
			DestroyImmediate (material);
		}
		
		if (!s) {
			Debug.LogWarning("PostEffects: missing shader for " + ToString());
			return null;
		}
		if (!s.isSupported) {
			Debug.LogWarning("The shader " + s.ToString() + " is not supported");
			return null;
		}
		else {
			material = new Material(s);
			// A DontSave material isn't saved with the scene or unloaded automatically, so
			// OnDisable must destroy it.
			material.hideFlags = HideFlags.DontSave;
			return material;
		}
	}
	
	public void CheckSupport (bool needDepth) {
		if (!SystemInfo.supportsImageEffects || !SystemInfo.supportsRenderTextures) {
			Debug.Log("Disabling image effect as this platform doesn't support any");
			enabled = false;
		}
		if (needDepth && !SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Depth)) {
			Debug.Log("Disabling image effect as depth textures are not supported on this platform.");
			enabled = false;
		}
	}
	
	void ReportAutoDisable () {
		Debug.LogWarning("The image effect " + ToString() + " has been disabled as it's not supported on the current platform.");
	}
	
	bool CheckResources (){
		desaturateMaterial = CheckShaderAndCreateMaterial (desaturateShader, desaturateMaterial);
		return desaturateMaterial != null;
	}

	void OnRenderImage (RenderTexture source, RenderTexture destination){
		if (CheckResources()==false) {
			Graphics.Blit (source, destination);
			return;
		}
		
		// Render the image desaturate
		desaturateMaterial.SetFloat("_Saturation", saturationAmount);
		// Renders with pass 0 of the shader.
		Graphics.Blit (source, destination, desaturateMaterial, 0);
	}
}
