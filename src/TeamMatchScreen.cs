/*
 * Pairs the player's team, found from the selected character, against an opponent team and lets
 * the player change the opponent and the difficulty. Awake copies the team list and loads the
 * stored difficulty. Awake must therefore run before Show, which sets both logo textures, picks a
 * random opponent index into that copy, writes the opponent's first player ID to PlayerManager,
 * and then slides and rotates the screen in. The next and previous buttons move the same index and
 * update the same targets, while the difficulty button switches between two levels kept in
 * PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class TeamMatchScreen : UIScreen
{

        
	public CCText bottomText;
	public Texture2D randomTeamTex;
	public Renderer ourTeamRenderer;
	
	public Renderer opponentTeamRenderer;
	
	public AnimationCurve slideInCurve;
	
	Team ourTeam;
	List<Team> teamList;
	int currentTeam;
	int currentDifficulty;
	
	
	/// <summary>
	/// Set in OnEnable and cleared in OnDisable, so the accessor falls back to a scene search only
	/// when no enabled instance has registered itself.
	/// </summary>
	private static TeamMatchScreen s_Instance = null;
    public static TeamMatchScreen i
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(TeamMatchScreen)) as TeamMatchScreen;
                if (s_Instance == null)
                    Debug.Log("Error: There needs to be exactly one TeamMatchScreen in the scene.");
            }
            return s_Instance;
        }
    }
 	

	void OnDisable ()
	{
		s_Instance = null;
	}
	
 	void OnEnable ()
	{
		s_Instance = this;
	}

	public override void Awake ()
	{
		
		base.Awake();
		
		teamList = new List<Team>(CharacterManager.i.teams);
		
		currentDifficulty = PlayerPrefs.GetInt("GameDifficulty", 1);
		UpdateDifficultyText();
	
	}
	
	/// <summary>
	/// Rerolls while the pick is our own team, giving up after 100 tries. With a single-team list,
	/// our team's index comes back after the log.
	/// </summary>
	int GenerateRandomTeam ()
	{
		int teamToReturn = -1;
		
		int tries = 0;
		
		do
		{
			
			teamToReturn = Random.Range(0, teamList.Count);
			
			tries++;
			
		} while (teamList[teamToReturn].id == ourTeam.id  && tries < 100);
		
		if (tries >= 100)
		{
			Debug.Log("Hit safety in TeamMatchScreen");
		}
		
		return teamToReturn;
	}
	
	public override void Show ()
	{
		base.Show();
		
		ourTeam = CharacterManager.i.TeamForCharID(CharacterManager.i.SelectedCharacterID);
		ourTeamRenderer.material.mainTexture = ourTeam.logoTex;
		
		
		currentTeam = GenerateRandomTeam();
		
		opponentTeamRenderer.material.mainTexture = teamList[currentTeam].logoTex;
		
		// The opponent is always the chosen team's first player.
		PlayerManager.i.OpponentID = teamList[currentTeam].players[0];
		
		UIManager.i.showDialogSliding.Play();
		
		StartCoroutine(SlideInTransform(transform, 0.75f, Vector3.up*4.0f));
		
		RotateIn.RotateInTransform(transform, 0.45f, new Vector3(0.0f, 0.0f, 5.0f));
		
	}
	
	IEnumerator SlideInTransform (Transform t, float length, Vector3 startOffset)
	{
		float timer = 0.0f;
		
		Vector3 startPosition = t.localPosition;
		
		Vector3 targetPos = startPosition + startOffset;
		

		while (timer < length)
		{
			
			// Curve value 0 places the transform at its start offset, 4 units up when called from
			// Show, and 1 places it at rest.
			Vector3 newPos = Vector3.Lerp(targetPos, startPosition, slideInCurve.Evaluate((timer)/length));
			t.localPosition = newPos;
			
			// Dividing by timeScale keeps the slide in real seconds. At timeScale 0.5, deltaTime
			// is halved, so the division restores it.
			timer += Time.deltaTime/Time.timeScale;
			yield return null;
			
		}
		// The last loop frame ends short of the curve's end, so snap to the exact rest position.
		t.localPosition = startPosition;
		
		
	}

	void Category1Pressed(UIButton button)
	{
		UIManager.i.PlaySound(UISound.MainButton);
		
		// Only 1 flips to 2, and any other value, such as a stored 0, becomes 1.
		if (currentDifficulty == 1)
		{
			PlayerPrefs.SetInt("GameDifficulty", 2);
			currentDifficulty = 2;
		}
		else
		{
			currentDifficulty = 1;
			PlayerPrefs.SetInt("GameDifficulty", 1);
		}
		
		UpdateDifficultyText();
		
	}



	void NextTeamPressed(UIButton button)
	{
		UIManager.i.PlaySound(UISound.AltButton);
		
		
		currentTeam = Mathfx.RepeatRange(currentTeam+1, 0, teamList.Count-1);
		// One extra step skips our team, which assumes our team appears only once in the list.
		if (teamList[currentTeam].id == ourTeam.id)
		{
			currentTeam = Mathfx.RepeatRange(currentTeam+1, 0, teamList.Count-1);
		}
		opponentTeamRenderer.material.mainTexture = teamList[currentTeam].logoTex;
		
		PlayerManager.i.OpponentID = teamList[currentTeam].players[0];
	}
	
	void PreviousTeamPressed(UIButton button)
	{
		UIManager.i.PlaySound(UISound.AltButton);
		
		
		currentTeam = Mathfx.RepeatRange(currentTeam-1, 0, teamList.Count-1);
		if (teamList[currentTeam].id == ourTeam.id)
		{
			currentTeam = Mathfx.RepeatRange(currentTeam-1, 0, teamList.Count-1);
		}
		opponentTeamRenderer.material.mainTexture = teamList[currentTeam].logoTex;
		
		PlayerManager.i.OpponentID = teamList[currentTeam].players[0];
	}
	
	
	void UpdateDifficultyText()
	{
		if (currentDifficulty == 2)
		{
			bottomText.Text = "Hard Difficulty";
		}
		else if (currentDifficulty == 1)
		{
			bottomText.Text = "Medium Difficulty";
		}
		else
		{
			bottomText.Text = "Easy Difficulty";
		}
	}
	
}
