/*
 * Shows level progress as a filling header bar, with the level and the progress percent stored in
 * PlayerPrefs. Show sets the bar to the saved size and runs ShowHelper. ShowHelper slides the
 * panel in, animates the fill, saves progress and waits for ContinuePressed. If a level-up
 * happened, it then shows the reward screen. Animate wraps the bar back by one whole level past
 * 0.98 and starts LevelUpHelper, which raises and saves the level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LevelingScreen : SingletonScript<LevelingScreen> {
	public bool forceLevel20;
	public UIButton continueButton;
	public CCText headerText;
	public CCText levelText;
	public Transform progressBarTransform;
	public GameObject headerBar;
	public GameObject headerBarBlurred;
	public AudioCrumb challengeCompleted;
	public ParticleSystem[] completedParticles;
	
	bool visible;
	float currentSize;
	bool didLevelUp;
	int levelCap = 20;
	int currentLevel;
	bool continuePressed;

	
	public int LevelCap { get { return levelCap; } }
	public int CurrentLevel { get { return currentLevel; } }
	
	/// <summary>
	/// SetVisibleBarSize takes its Lerp of the progress as the horizontal _AlphaTex offset of both
	/// header bars.
	/// </summary>
	Rangef headerBarRange = new Rangef(0.49f, 0f);
	
	void Awake() {
		currentLevel = PlayerPrefsx.GetInt("CurrentLevel", 1);
		// Stored as a whole percent. Example: 0.456 is saved as 45 and reloads as 0.45.
		currentSize = PlayerPrefsx.GetInt("LevelProgress", 0) / 100f;
		
		// Saved levels above levelCap load as levelCap.
		if (currentLevel > levelCap) currentLevel = levelCap;
	}
	
	void Start() {
		Hide();
	}
	
	public void Hide() {
		Utilityx.SetVisibility(transform, false);
		
		visible = false;
	}
	
	public Coroutine Show(float levelAmount) {
		SetVisibleBarSize(currentSize);
		return StartCoroutine(ShowHelper(levelAmount));
	}
	
	IEnumerator ShowHelper(float levelAmount) {
		// Clamped, so one showing adds at most one full bar.
		levelAmount = Mathf.Clamp01(levelAmount);

		levelText.Text = "LEVEL " + currentLevel;

		yield return new WaitForSeconds(0.4f);
		
		SingletonScript<UIManager>.i.showDialog.Play();
		// Reset for each showing, so the reward screen follows only level-ups from this fill.
		didLevelUp = false;
		visible = true;
		Utilityx.SetVisibility(transform, true);

		SlideIn.SlideInTransform(transform, 0.28f, Vector3.up*0.1f);

		continueButton.Hide();

		yield return new WaitForSeconds(0.8f);
		yield return Fill(levelAmount, 0.4f);
		
		yield return new WaitForSeconds(0.4f);
		
		continuePressed = false;
		continueButton.Show();
		
		// Truncated to a whole percent, matching how Awake reads it back.
		PlayerPrefsx.SetInt("LevelProgress", (int)(currentSize*100));
		
		// ContinuePressed sets this flag.
		while(!continuePressed) {
			yield return null;
		}
		
		Hide();

		if (didLevelUp) {
			CoinUI.i.Show();
			yield return SingletonScript<RewardScreen>.i.Show();
			CoinUI.i.Hide();
		}
	}
	
	void ContinuePressed() {
		continuePressed = true;
		
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		continueButton.Hide();
	}
	
	void SetVisibleBarSize(float alpha) {
		headerBar.renderer.material.SetTextureOffset("_AlphaTex", new Vector2(headerBarRange.Lerp(alpha), 0f));
		headerBarBlurred.renderer.material.SetTextureOffset("_AlphaTex", new Vector2(headerBarRange.Lerp(alpha), 0f));
	}
	
	
	
	Coroutine Fill(float amount, float length) {
		float newSize = currentSize + amount;
		
		audio.Stop();
		
		return StartCoroutine(Animate(newSize));
	}

	IEnumerator Animate(float newSize) {
		float delta = newSize - currentSize;
		
		
		audio.Play();
		
		float progress = 0;
		while (progress < delta) {
			// Fills at 0.1 per second. Example: an amount of 0.4 takes about four seconds.
			progress += Time.deltaTime*0.1f;
			currentSize += Time.deltaTime*0.1f;
			
			// Wraps at 0.98 rather than 1. Example: 0.985 becomes -0.015 and keeps filling from
			// there.
			if (currentSize >= 0.98f) {
				didLevelUp = true;
				StartCoroutine(LevelUpHelper());
				
				currentSize -= 1f;
			}
			
			// Pitch rises from about 0.5 toward 1 as the bar fills.
			audio.pitch = 0.5f + currentSize/2.0f;
			SetVisibleBarSize(currentSize);
			yield return null;
		}
		
		audio.Stop();
	}
	
	IEnumerator LevelUpHelper() {
		foreach(ParticleSystem par in completedParticles) par.Play();
		
		headerText.Text = "LEVEL COMPLETE!";
		BerpIn.BerpInTransform(headerText.transform, 0.4f, 1.2f);
		challengeCompleted.Play();
		
		SingletonScript<MusicManager>.i.PlayIntense();
		
		yield return new WaitForSeconds(0.2f);
		
		levelText.Text = "LEVEL " + (currentLevel+1);
		BerpIn.BerpInTransform(levelText.transform, 0.4f, 1.2f);
		
		currentLevel++;
		// Saved right away, not with the progress save in ShowHelper.
		PlayerPrefsx.SetInt("CurrentLevel", currentLevel);
		
				
		Dictionary<string, string> analDict = new Dictionary<string, string>();
		analDict["Level"] = currentLevel.ToString();
		Analytics.TrackEvent("Level Up", analDict);
	}
}
