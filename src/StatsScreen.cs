/*
 * Shows shot, block and steal figures for the main player, either for the current game or
 * all-time, where all-time adds the saved totals to the current game's counts. Show picks the view
 * by whether a title manager exists: on the title screen it fixes the view to all-time and offers
 * reset, while in a game the arrows switch between the two views. Hide then either brings back the
 * pause screen, if the game is paused, or sends DonePressed to the title manager.
 */
using UnityEngine;

public class StatsScreen : UIScreen {
	private static StatsScreen s_Instance = null;
	public static StatsScreen i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(StatsScreen)) as StatsScreen;
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one StatsScreen in the scene.");
			}
			return s_Instance;
		}
	}
	void OnDisable() {
		s_Instance = null;
	}

	void OnEnable() {
		s_Instance = this;
	}
	
	public CCText shotsText;
	public CCText shots2Text;
	public CCText blocksText;
	public CCText stealsText;
	public CCText subheaderText;
	public UIButton resetButton;
	public UIButton[] subheaderArrows;

	public override void Show() {
		base.Show();
		SingletonScript<UIManager>.i.showDialog.Play();
		
		// Hack to make stats screen look like it's animating in, not backing in
		BerpIn berp = gameObject.AddComponent<BerpIn>();
		berp.length = 0.3f;
		berp.startScale = 1.25f;
		berp.scaleY = false;
		
        if (SingletonScript<TitleManager>.Exists())
        {
            subheaderText.renderer.enabled = true;
            subheaderArrows[0].Hide();
            subheaderArrows[1].Hide();
            currentCategory = StatsCategory.AllTime;
            resetButton.Show();
        }
        else
        {
            subheaderText.renderer.enabled = true;
            subheaderArrows[0].Show();
            subheaderArrows[1].Show();
            resetButton.Hide();
            currentCategory = StatsCategory.CurrentGame;
        }

		UpdateUI();
		
		// The pause, end-game and scoreboard screens are hidden so the stats screen stands alone;
		// Hide shows the pause screen again if the game is still paused.
		SingletonScript<PauseScreen>.i.Hide();
		EndGameScreen.i.Hide();
		Scoreboard.i.Hide();
	}
	
	private void UpdateUI() {
		Player player = SingletonScript<PlayerManager>.i.MainPlayer;
		
		subheaderText.Text = currentCategory == StatsCategory.CurrentGame ? "CURRENT GAME" : "ALL-TIME";
		
		if (currentCategory == StatsCategory.CurrentGame)
			UpdateUI(player.ShotsMade, player.ShotsAttempted, player.ShotsMade3Pt, player.ShotsAttempted3Pt, 
				 player.Blocks, player.Steals);
		else {
			int shotsMade2PT = PlayerPrefsx.GetInt("2pt Shots Made");
			int shotsAttempted2PT = PlayerPrefsx.GetInt("2pt Shots Attempted");
			int shotsMade3PT = PlayerPrefsx.GetInt("3pt Shots Made");
			int shotsAttempted3PT = PlayerPrefsx.GetInt("3pt Shots Attempted");
			int blocks = PlayerPrefsx.GetInt("Blocks");
			int steals = PlayerPrefsx.GetInt("Steals");
			// All-time figures are the saved totals plus the main player's counts from the current
			// game.
			UpdateUI(shotsMade2PT + player.ShotsMade, shotsAttempted2PT + player.ShotsAttempted,
					 shotsMade3PT + player.ShotsMade3Pt, shotsAttempted3PT + player.ShotsAttempted3Pt,
					 blocks + player.Blocks, steals + player.Steals);
		}
	}
	
	private void UpdateUI(int shotsMade2PT, int shotsAttempted2PT, int shotsMade3PT, int shotsAttempted3PT, int blocks, int steals) {
		int percent2Pt;
		// With no attempts the percentage shows 100 instead of dividing by zero. Otherwise it is
		// truncated, so 2 made out of 3 shows 66%.
		if (shotsAttempted2PT == 0)
			percent2Pt = 100;
		else
			percent2Pt = (int)(((float)shotsMade2PT / (float)shotsAttempted2PT) * 100);
		int percent3Pt;
		if (shotsAttempted3PT == 0)
			percent3Pt = 100;
		else
			percent3Pt = (int)(((float)shotsMade3PT / (float)shotsAttempted3PT) * 100);
		
		shotsText.Text = shotsMade2PT.ToString() + " / " + shotsAttempted2PT.ToString() + " 2pt Shots (" + percent2Pt.ToString() + "%)";
		shots2Text.Text = shotsMade3PT.ToString() + " / " + shotsAttempted3PT.ToString() + " 3pt Shots (" + percent3Pt.ToString() + "%)";
		blocksText.Text = blocks.ToString() + " Blocks";
		stealsText.Text = steals.ToString() + " Steals";
	}

	public override void Hide() {
		// The early return stops a second Hide from reopening the pause screen or sending
		// DonePressed again.
		if (!Visible)
			return;
		base.Hide();
		if (SingletonScript<GameManager>.Exists()) {
			if (SingletonScript<GameManager>.i.Paused)
				SingletonScript<PauseScreen>.i.Show();
		} else {
			SingletonScript<TitleManager>.i.gameObject.SendMessage("DonePressed");
		}
	}
	
	private void DonePressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		Hide();
	}

	private void ResetPressed() {
		// Only the saved totals are cleared, so the current game's counts still show in the
		// all-time view.
		PlayerPrefsx.SetInt("2pt Shots Made", 0);
		PlayerPrefsx.SetInt("2pt Shots Attempted", 0);
		PlayerPrefsx.SetInt("3pt Shots Made", 0);
		PlayerPrefsx.SetInt("3pt Shots Attempted", 0);
		PlayerPrefsx.SetInt("Blocks", 0);
		PlayerPrefsx.SetInt("Steals", 0);
		
		UpdateUI();
	}

	private void PreviousTypePressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.AltButton);
		// Mathf.Repeat wraps the index into the range from 0 up to but not including 2, so
		// stepping back from 0 gives 1 and stepping forward from 1 gives 0.
		currentCategory = (StatsCategory)(int)Mathf.Repeat((int)currentCategory - 1, 2);
		UpdateUI();
	}

	private void NextTypePressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.AltButton);
		currentCategory = (StatsCategory)(int)Mathf.Repeat((int)currentCategory + 1, 2);
		UpdateUI();
	}

	StatsCategory currentCategory;
}
