using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameOverUI : UIScreen {
	static GameOverUI s_Instance = null;
	public static GameOverUI i
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(GameOverUI)) as GameOverUI;
				if (s_Instance == null) Debug.Log ("Error: There needs to be exactly one GameOverUI in the scene.");
			}
			return s_Instance;
		}
	}
	
	void OnDisable()
	{
		// Clearing this lets the getter find a later instance again.
		s_Instance = null;
	}
	
	void OnEnable()
	{
		s_Instance = this;
	}
	
	public Transform headerTransform;
	public Transform scoreTransform;
	public Transform [] bonusTransforms;
	public Transform backgroundTransform;
	
	public CCText scoreText;
	int visibleScore;
	
	public void Show() {
		StartCoroutine("ShowHelper");
	}
	
	IEnumerator ShowHelper() {
		visibleScore = CourtManager.i.LeftScore;
		// The bonuses count at once, so a Hide during the display below loses none of them.
		foreach (ScoreBonus bonus in BonusManager.i.Bonuses) CourtManager.i.LeftScore += bonus.amount;
		
		transform.SetVisibility(false);
		yield return new WaitForSeconds(0.5f);
		
		backgroundTransform.SetVisibility(true);
		headerTransform.SetVisibility(true);
		BerpIn.BerpInTransform(headerTransform, 0.3f, 0.02f);

		scoreText.Text = visibleScore.ToString("n0");
		scoreTransform.SetVisibility(true);
		BerpIn.BerpInTransform(scoreTransform, 0.3f, 0.02f);
		
		yield return new WaitForSeconds(0.6f);
		
		List<ScoreBonus> bonuses = BonusManager.i.Bonuses;
		
		// bonusTransforms needs at least as many entries as there are bonuses.
		for (int i = 0; i < bonuses.Count; i++) {
			CCText score, header;
			score = bonusTransforms[i].Find("Score").GetComponent<CCText>();
			header = bonusTransforms[i].Find("header").GetComponent<CCText>();
			
			header.Text = bonuses[i].name;
			score.Text = bonuses[i].amount.ToString();
			
			bonusTransforms[i].SetVisibility(true);
			BerpIn.BerpInTransform(bonusTransforms[i], 0.3f, 1.5f);
			yield return new WaitForSeconds(0.15f);
		}
		
		yield return new WaitForSeconds(3.0f);
		
		for (int i = 0; i < bonuses.Count; i++) {
			StartCoroutine(FlyHelper(i, bonuses[i].amount));
			yield return new WaitForSeconds(1.0f);
		}
		
		yield return new WaitForSeconds(2.0f);
		// Every flight has added its points by now (with three bonuses the last lands at about
		// 2.4s, this line runs at about 5s), so this writes the total committed at the start.
		CourtManager.i.LeftScore = visibleScore;
	}
	
	IEnumerator FlyHelper(int num, int addPoints) {
		float timer = 0;
		float length = 0.4f;
		
		Transform bonusScore = bonusTransforms[num].Find("Score");
		Transform bonusGlow = bonusTransforms[num].Find("background");
		Transform bonusName = bonusTransforms[num].Find("header");
		
		Color bonusGlowStartColor = bonusGlow.renderer.material.color;
		Color bonusNameStartColor = bonusName.renderer.material.color;
		
		Vector3 startPos = bonusScore.position;
		Vector3 targetPos = scoreTransform.position + new Vector3(0,0,2);
		
		while (timer < length) {
			bonusScore.position = Vector3.Lerp(startPos, targetPos, timer/length);
			timer += Time.deltaTime;
			yield return null;
		}
		
		visibleScore += addPoints;
		scoreText.Text = visibleScore.ToString();
		BerpIn.BerpInTransform(scoreTransform.Find("Score Text"), 0.3f, 1.5f);
		
		yield return new WaitForSeconds(1.0f);
		
		FadeColor.FadeTransform(bonusGlow, 0.8f, bonusGlowStartColor, Color.black);
		FadeColor.FadeTransform(bonusName, 0.8f, bonusNameStartColor, new Color(1,1,1,0));
		
		yield return new WaitForSeconds(0.8f);
		
		// Restores the slot so the next Show starts from the original position and colours.
		bonusScore.position = startPos;
		bonusGlow.renderer.material.color = bonusGlowStartColor;
		bonusName.renderer.material.color = bonusNameStartColor;
		
		bonusTransforms[num].SetVisibility(false);
	}
	
	public override void Hide() {
		// Only a coroutine started by name can be stopped this way, which is why Show starts
		// ShowHelper with a string. FlyHelper runs that have already started keep going. The
		// score already holds the bonuses, which ShowHelper added when it began.
		StopCoroutine("ShowHelper");
		base.Hide();
	}
}
