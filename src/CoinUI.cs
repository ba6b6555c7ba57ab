/*
 * Drives the coin counter panel: it shows the coin balance and player level, makes a glow flicker
 * now and then near the coin, and sends button presses to the store. The glow runs as an endless
 * coroutine started in Start, using a material instance cached in Awake. LateUpdate rewrites both
 * labels every frame, and Show mirrors the panel's x position by scene.
 */
using UnityEngine;
using System.Collections;


public class CoinUI : UIScreen {

	static CoinUI s_Instance = null;
	public static CoinUI i
	{
	  get
	  {
		if (s_Instance == null)
		{
		  s_Instance = GameObject.FindObjectOfType(typeof(CoinUI)) as CoinUI;
		  if (s_Instance == null) {
			Debug.Log("Error: There needs to be exactly one CoinUI in the scene.");
		  }
		}
		return s_Instance;
	  }
	}
	
	public CCText textMesh;
	public CCText levelNum;
	public Transform coinTransform;
	public Transform glowTransform;
	
	private float startYPos;
	
	private Material glowMat;
	
	void OnEnable(){
		s_Instance = this;
	}
	
	void OnDisable() {
		s_Instance = null;
	}
	
	void Awake(){
		// renderer.material gives this object its own material copy, so colour changes touch only
		// this glow.
		glowMat = glowTransform.renderer.material;
	}
	
	void Start () {
		// The coin's world height is kept here so every glow cycle can return to it.
		startYPos = coinTransform.position.y;
		StartCoroutine(GlowHelper());
	}
	
	/// <summary>
	/// Each cycle waits 4–12 seconds, then fades over 2–4 seconds: first half from dark toward a
	/// grey of random brightness 0.4–0.7, second half back to black at alpha 0.9. Dividing
	/// deltaTime by timeScale undoes time scaling, so at timeScale 0.5 the timer still counts real
	/// seconds.
	/// </summary>
	IEnumerator GlowHelper() {
		float timer = 0;
		while(true){
			float delay = Random.Range(4f, 12f);
			float fadeTime = Random.Range(2f, 4f);
			Color fadeStartColor = new Color(0,0,0,0.8f);
			float opacity = Random.Range(0.4f, 0.7f);
			Color fadeMiddleColor = new Color(opacity, opacity, opacity, 0.9f);
			Color fadeEndColor = new Color(0,0,0,0.9f);
			
			// Jitters the glow up to 0.1 on x and z around the coin; the next line then sets local
			// y to 1.2.
			glowTransform.position = new Vector3(coinTransform.position.x + Random.Range(-0.1f,0.1f), startYPos, coinTransform.position.z + Random.Range(-0.1f,0.1f));
			glowTransform.localPosition = new Vector3(glowTransform.localPosition.x, 1.2f, glowTransform.localPosition.z);
			timer = 0;
			while(timer < delay){
				timer += Time.deltaTime / Time.timeScale;
				yield return null;
			}
			timer = 0;
			float length = fadeTime * 0.5f;
			while(timer < length){
				glowMat.color = Color.Lerp(fadeStartColor, fadeMiddleColor, timer / length);
				timer += Time.deltaTime / Time.timeScale;
				yield return null;
			}
			timer = 0;
			length = fadeTime * 0.5f;
			while(timer < length){
				glowMat.color = Color.Lerp(fadeMiddleColor, fadeEndColor, timer / length);
				timer += Time.deltaTime / Time.timeScale;
				yield return null;
			}
		}
	}
	
	public override void Show(){
		base.Show();
		// With a GameManager present the panel sits at negative local x, otherwise at positive x,
		// keeping its distance from centre.
		if (FindObjectOfType(typeof(GameManager)) != null){
			transform.localPosition = new Vector3(-Mathf.Abs(transform.localPosition.x), transform.localPosition.y, transform.localPosition.z);
		} else {
			transform.localPosition = new Vector3(Mathf.Abs(transform.localPosition.x), transform.localPosition.y, transform.localPosition.z);
		}
		
	}
	
	void LateUpdate(){
		// "n0" gives whole numbers with group separators, e.g. 12345 as "12,345" in en-US.
		textMesh.Text = SingletonScript<CurrencyManager>.i.VisibleAmount.ToString("n0");
		levelNum.Text = "LEVEL " + SingletonScript<LevelingScreen>.i.CurrentLevel.ToString("n0");
	}
	
	void ButtonPressed(){
		// While the reward screen is visible, only the click sound plays.
		if (SingletonScript<RewardScreen>.i.Visible){
		} else if (FindObjectOfType(typeof(TitleManager)) != null){
			SingletonScript<TitleManager>.i.ShowStoreScreen(RosterState.Coins);
		} else {
			// Outside the title scene the flag is stored before quitting through the GameManager.
			PlayerPrefs.SetInt("ForceStore", 1);
			SingletonScript<GameManager>.i.gameObject.SendMessage("QuitButtonPressed");
		}
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
	}
}
