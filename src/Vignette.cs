/*
 * Draws a full-screen textured overlay through the camera tagged VignetteCamera. Show enables that
 * camera and the renderer and picks a texture by index. SetOpacity sets the alpha on every
 * renderer in the hierarchy. Fade moves only this renderer's alpha from start to target over
 * length seconds of scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Vignette : SingletonScript<Vignette>
{	
	public Texture2D[] textures;
	
	private Material vignetteMat;
	private Camera vignetteCamera;
	
	void Awake()
	{
		vignetteCamera = GameObject.FindWithTag("VignetteCamera").camera;
		// The x scale is stretched by the camera aspect, for example 1.78 at 16:9, while y stays
		// 1.
		this.transform.localScale = new Vector3(vignetteCamera.aspect, 1, 1);
	}
	
	public void Show(int tex = 0)
	{
		vignetteCamera.enabled = true;
		renderer.enabled = true;
		Utilityx.SetColor(this.transform, Color.white);
		renderer.material.mainTexture = textures[tex];
	}
	
	public void SetOpacity(float opacity)
	{
		//This is kind of dumb, but we need to set all the subrenderers to this opacity
		Utilityx.SetColor(this.transform, new Color(1, 1, 1, opacity));
	}
	
	public void Hide()
	{
		renderer.enabled = false;
		vignetteCamera.enabled = false;
	}
	
	public void Fade(float startOpacity, float targetOpacity, float length)
	{
		StartCoroutine(FadeHelper(startOpacity, targetOpacity, length));
	}
	
	IEnumerator FadeHelper(float startOpacity, float targetOpacity, float length)
	{
		float timer = 0.0f;
		renderer.enabled = true;
		
		while(timer < length) {
			// timer/length goes from 0 toward 1 over the fade.
			float vignetteOpacity = Mathfx.Hermite(startOpacity, targetOpacity, timer/length);
			
			renderer.material.color = new Color(1, 1, 1, vignetteOpacity);
			
			timer += Time.deltaTime;
			yield return null;
		}
		
		// The loop stops before the ratio reaches 1, so the target alpha is set exactly here.
		renderer.material.color = new Color(1, 1, 1, targetOpacity);
	}
}
