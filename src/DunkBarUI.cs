/*
 * Fills a dunk power bar from the main player's DunkPower by sliding an alpha texture offset. When
 * power rises, Update starts a 0.6 second eased Animate coroutine and blocks further checks until
 * it ends. At full power the bar colour pulses between white and orange. When power falls to about
 * zero from above 0.1, Use clears the bar. Only the header or controller material set is moved,
 * chosen by kind.
 */
using UnityEngine;
using System.Collections;

public class DunkBarUI : SingletonScript<DunkBarUI> {
	public DunkBarKind kind;	
	public Transform headerTransform;
	public Transform controllerTransform;
	public GameObject headerBar;
	public GameObject headerBarBlurred;
	public GameObject controllerBar;
	public AudioCrumb useCrumb;
	
	
	private Rangef controllerBarRange = new Rangef(0.5f, -0.42f);
	private Rangef headerBarRange = new Rangef(0.49f, 0f);
	public float currentSize;
	private bool visible;
	private Material headerBarMat;
	private Material headerBarBlurredMat;
	private Material controllerBarMat;
	
	private bool animating;
	
	// ---------------
	// - Visibility -
	// ---------------
	public float CurrentSize {get{return currentSize;}}
	public bool Visible {get{return visible;}}
	
	
	// ----------
	// - Unity -
	// ----------
	void Awake(){
		headerBarMat = headerBar.renderer.material;
		headerBarBlurredMat = headerBarBlurred.renderer.material;
		controllerBarMat = controllerBar.renderer.material;
	}
	
	// -------------
	// - Interface -
	// -------------
	void Start(){
		// Overrides any kind set in the Inspector, so the controller bar is used.
		kind = DunkBarKind.Controller;
		currentSize = 0;
		SetVisibleBarSize(0);
	}
	
	void Update(){
		
		if (animating){return;}
		
		if (SingletonScript<PlayerManager>.i.MainPlayer != null){
		
			float newSize = SingletonScript<PlayerManager>.i.MainPlayer.DunkPower;
			
			
			
			// currentSize jumps to the target at once while the animation catches up visually.
			if (currentSize < newSize){
				// Stops a running PulseColor too, so pulsing restarts only when the bar is full
				// again.
				StopAllCoroutines();
				audio.Stop();
				StartCoroutine(Animate(currentSize, newSize, 0.6f));
				currentSize = newSize;
				// Clamps the stored size to 1; PulseColor is started by name and runs until
				// stopped.
				if (currentSize >= 1.0f){
					currentSize = 1.0f;
					StartCoroutine("PulseColor");	
				}

				return;
			} else if (newSize < 0.001f){
				// Small levels up to 0.1 are left on the bar instead of being cleared.
				if (currentSize > 0.1f){
					Use();
				}
			}
			
	
		}
		
		
	}
	
	/// <summary>
	/// Hermite eases the size between the two values. The pitch rises with size: 0 gives 0.5 and 1
	/// gives 1.0.
	/// </summary>
	IEnumerator Animate(float inOffset, float outOffset, float length) {
		
		float timer = 0;
		audio.Play();
		animating = true;
		while (timer < length){
			float size = Mathfx.Hermite(inOffset, outOffset, timer / length);
			audio.pitch = 0.5f + size/2;
			SetVisibleBarSize(size);
			timer += Time.deltaTime / Time.timeScale;
			yield return null;
		}
		animating = false;
		audio.Stop();
		// Puts the bar at the exact target, since the last frame may stop short of it.
		SetVisibleBarSize(outOffset);	
	}
	

	
	/// <summary>
	/// alpha 0..1 is mapped by Rangef.Lerp to an x offset between 0.5 and -0.42 for the controller,
	/// or between 0.49 and 0 for the header.
	/// </summary>
	void SetVisibleBarSize(float alpha) {
		switch (kind){
			case DunkBarKind.Header:
				headerBarMat.SetTextureOffset("_AlphaTex", new Vector2(headerBarRange.Lerp(alpha), 0));			
				headerBarBlurredMat.SetTextureOffset("_AlphaTex", new Vector2(headerBarRange.Lerp(alpha), 0));			
			break;
			case DunkBarKind.Controller:
				controllerBarMat.SetTextureOffset("_AlphaTex", new Vector2(controllerBarRange.Lerp(alpha), 0));			
			break;
		}
	}
	
	IEnumerator PulseColor(){
		float timer = 0;
		Color a = Color.white;
		Color b = Colorx.Hex("FFA526");
		while(true){
			// PingPong(timer*1.5, 1) completes an up-and-down cycle every 1.33 seconds; Coserp
			// eases it. Scaled deltaTime is used here, so this pulse follows the time scale.
			Color col = Color.Lerp(a, b, Mathfx.Coserp(0,1,Mathf.PingPong(timer * 1.5f, 1)));
			headerBarMat.SetColor("_MainColor", col);
			controllerBarMat.SetColor("_MainColor", col);
			timer += Time.deltaTime;
			yield return null;
		}
	}
	
	
	
	
	
	void Use(){
		StopAllCoroutines();
		audio.Stop();
		currentSize = 0;
		SetVisibleBarSize(0);
		headerBarMat.SetColor("_MainColor", Color.white);
		controllerBarMat.SetColor("_MainColor", Color.white);
	}
	
	/// <summary>
	/// Unlike Use, leaves coroutines and audio running.
	/// </summary>
	public void Reset(){
		currentSize = 0;
		SetVisibleBarSize(0);
		headerBarMat.SetColor("_MainColor", Color.white);
		controllerBarMat.SetColor("_MainColor", Color.white);
	}
	
	public void Show(){
		// Shows only the bar matching kind, while Hide hides both.
		Utilityx.SetVisibility(kind == DunkBarKind.Controller ? controllerTransform : headerTransform, true);
		visible = true;
	}
	public void Hide(){
		Utilityx.SetVisibility(controllerTransform, false);
		Utilityx.SetVisibility(headerTransform, false);
		visible = false;
	}
	
}
