/*
 * Shows and hides the end-of-match screen for three modes: arcade team matches, single-player
 * Hotspots and online multiplayer. Show picks one branch by game type, fills score labels from the
 * court manager, reports achievements and analytics, and then starts a coroutine that grants coins
 * outside multiplayer games. The visible flag is set by Show and cleared by Hide. It gates the
 * delayed replay button and the multiplayer event handlers, so events that arrive while the screen
 * is hidden change nothing. OnEnable and OnDisable register the static instance and subscribe to
 * or unsubscribe from multiplayer events as a pair. Most button handlers play a sound and forward
 * a message to the game manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndGameScreen : MonoBehaviour {
	public Transform challengesTransform;
	public Transform arcadeTransform;
	public Transform hotspotsOnlineTransform;
	public Transform backgroundTransform;
	public Renderer leftTeamIcon;
	public Renderer rightTeamIcon;
	public Transform headerTransform;
	public CCText headerText;
	public AudioClip endScreenClip;
	public UIButton rematchButton;
	public UIButton watchReplayButton;
	public CCText rematchButtonText;
	public ParticleSystem[] wonParticles;
	public UIScreen arcadeScreen;
	public UIScreen challengesScreen;
	public UIScreen hotspotsMultiplayerScreen;
	
	private bool visible = false;
	/// <summary>
	/// Only set to true in this class and never reset here, so the high-score particles play at
	/// most once for the life of this component, even across several Show calls.
	/// </summary>
	private bool hasCelebrated = false;
	
	//Singleton stuff
	private static EndGameScreen s_Instance = null;
	/// <summary>
	/// Lazily searches the scene when no instance is registered; if none is found it logs and
	/// returns null, so callers dereferencing it will fail.
	/// </summary>
	public static  EndGameScreen i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(EndGameScreen)) as EndGameScreen;
				if (s_Instance == null) {
					Debug.Log("Error: There needs to be exactly one EndGameScreen in the scene.");
				}
			}
			return s_Instance;
		}
	}
	
	/// <summary>
	/// Unsubscribing here mirrors the subscriptions in OnEnable, so repeated enable and disable
	/// cycles never leave duplicate handlers on the static events.
	/// </summary>
	void OnDisable() {
		s_Instance = null;
		MultiplayerManager.opponentDisconnectedEvent -= opponentDisconnectedEvent;
		MultiplayerManager.playerWantsRematchEvent -= playerWantsRematchEvent;
	}
	
	void OnEnable() {
		s_Instance = this;
		MultiplayerManager.opponentDisconnectedEvent += opponentDisconnectedEvent;
		MultiplayerManager.playerWantsRematchEvent += playerWantsRematchEvent;
	}
	
	/// <summary>
	/// endGame is only read in the multiplayer branch to choose the header text; the arcade and
	/// Hotspots branches ignore it.
	/// </summary>
	public void  Show(EndGameType endGame) {
		SingletonScript<MusicManager>.i.PlayTrack(endScreenClip);
		
		//Turn on background
		Utilityx.SetVisibility(backgroundTransform, true);
		// The branches are tested in order, so an Arcade or Hotspots game type is handled before
		// the MultiplayerGame flag is ever checked.
		if (SingletonScript<GameManager>.i.GameType == GameType.Arcade) {
			arcadeScreen.Show();
			
			// Labels show the raw left and right scores, while the win test below compares
			// OurScore with OpponentScore.
			arcadeTransform.Find("Score/Left Score").GetComponent<CCText>().Text = SingletonScript<CourtManager>.i.LeftScore.ToString();
			arcadeTransform.Find("Score/Right Score").GetComponent<CCText>().Text = SingletonScript<CourtManager>.i.RightScore.ToString();
			
			// A strict comparison, so a tied match reports no win achievement and logs no win
			// actions.
			if (SingletonScript<CourtManager>.i.OurScore() > SingletonScript<CourtManager>.i.OpponentScore()) {
				AchievementManager.ReportAchievement("WIN_TEAM_MATCH", 100.0f);
				
				//Play analytics
				SingletonScript<SessionMManager>.i.LogAction("Win_2v2");
				//If they won and got over 20 points
				if (SingletonScript<CourtManager>.i.OurScore() >= 20) {
					SingletonScript<SessionMManager>.i.LogAction("20points_2v2");
				}
				//If they won and got over 5 steals
				if (SingletonScript<PlayerManager>.i.MainPlayer.Steals >= 5) {
					SingletonScript<SessionMManager>.i.LogAction("5steals_2v2");
				}
			}
			
			//Play analytics
			for (int counter = 0; counter < SingletonScript<PlayerManager>.i.MainPlayer.Dunks; counter++) {
				SingletonScript<SessionMManager>.i.LogAction("dunk");
			}
			
			Dictionary<string, string> actionDict = new Dictionary<string, string>();
			actionDict["Score"] = SingletonScript<CourtManager>.i.OurScore().ToString();
			actionDict["AI Score"] = SingletonScript<CourtManager>.i.OpponentScore().ToString();
			actionDict["Shots"] = SingletonScript<PlayerManager>.i.MainPlayer.ShotsMade.ToString();
			actionDict["Shots Attempted"] = SingletonScript<PlayerManager>.i.MainPlayer.ShotsAttempted.ToString();
			actionDict["Shots 3pt"] = SingletonScript<PlayerManager>.i.MainPlayer.ShotsMade3Pt.ToString();
			actionDict["Shots Attempted 3pt"] = SingletonScript<PlayerManager>.i.MainPlayer.ShotsAttempted3Pt.ToString();
			actionDict["Blocks"] = SingletonScript<PlayerManager>.i.MainPlayer.Blocks.ToString();
			actionDict["Steals"] = SingletonScript<PlayerManager>.i.MainPlayer.Steals.ToString();
			actionDict["Dunks"] = SingletonScript<PlayerManager>.i.MainPlayer.Dunks.ToString();
			actionDict["Dunks Attempted"] = SingletonScript<PlayerManager>.i.MainPlayer.DunksAttempted.ToString();
			Analytics.TrackEvent("Team Match End", actionDict);
			
			arcadeTransform.Find("Coins Earned/Item").GetComponent<CCText>().Text = SingletonScript<GameManager>.i.CoinsForScore(SingletonScript<CourtManager>.i.LeftScore).ToString();
			
			Team team = SingletonScript<CharacterManager>.i.TeamForCharID(SingletonScript<CharacterManager>.i.SelectedCharacterID);
			if (team != null) {
				leftTeamIcon.material.mainTexture = team.logoTex;
			}
			Team team2 = SingletonScript<CharacterManager>.i.TeamForCharID(SingletonScript<PlayerManager>.i.OpponentID);
			if (team2 != null) {
				rightTeamIcon.material.mainTexture = team2.logoTex;
			}
			// Both icons are dimmed to 40% grey at full alpha whether or not a team logo was
			// found.
			leftTeamIcon.material.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
			rightTeamIcon.material.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
			
		} else if (SingletonScript<GameManager>.i.GameType == GameType.Hotspots) {
			string scoreType = "HOTSPOTS_SCORE";
			
			challengesScreen.Show();
			challengesTransform.Find("Score/Score Text").GetComponent<CCText>().Text = SingletonScript<CourtManager>.i.LeftScore.ToString();
			challengesTransform.Find("Coins Earned/Item").GetComponent<CCText>().Text = SingletonScript<GameManager>.i.CoinsForScore(SingletonScript<CourtManager>.i.OurScore()).ToString();
			
			Scoreboard.i.Show();
			
			//Play analytics
			if (SingletonScript<PlayerManager>.i.MainPlayer.MostShotsInARow >= 10) {
				SingletonScript<SessionMManager>.i.LogAction("Hotspots_inarow");
			}
			for (int counter = 0; counter < SingletonScript<PlayerManager>.i.MainPlayer.Dunks; counter++) {
				SingletonScript<SessionMManager>.i.LogAction("dunk");
			}
			
			Dictionary<string, string> actionDict = new Dictionary<string, string>();
			actionDict["Score"] = SingletonScript<CourtManager>.i.OurScore().ToString();
			actionDict["Round Number"] = SingletonScript<HotspotsGameManager>.i.RoundNumber.ToString();
			actionDict["Shots"] = SingletonScript<PlayerManager>.i.MainPlayer.ShotsMade.ToString();
			actionDict["Shots Attempted"] = SingletonScript<PlayerManager>.i.MainPlayer.ShotsAttempted.ToString();
			actionDict["Shots 3pt"] = SingletonScript<PlayerManager>.i.MainPlayer.ShotsMade3Pt.ToString();
			actionDict["Shots Attempted 3pt"] = SingletonScript<PlayerManager>.i.MainPlayer.ShotsAttempted3Pt.ToString();
			actionDict["Dunks"] = SingletonScript<PlayerManager>.i.MainPlayer.Dunks.ToString();
			actionDict["Dunks Attempted"] = SingletonScript<PlayerManager>.i.MainPlayer.DunksAttempted.ToString();
			Analytics.TrackEvent("Hotspots End", actionDict);
			
			// The checks are independent, so a score of 600 reports both the 500 and the 250
			// achievement.
			if (SingletonScript<CourtManager>.i.OurScore() >= 500) {
				AchievementManager.ReportAchievement("500_IN_HOTSPOTS", 100.0f);
			}
			if (SingletonScript<CourtManager>.i.OurScore() >= 250) {
				AchievementManager.ReportAchievement("250_IN_HOTSPOTS", 100.0f);
			}
			
			// Particles play only when the score counts as a local high score for the
			// "HOTSPOTS_SCORE" type and no celebration has happened yet.
			if (SingletonScript<LocalHighScoreManager>.i.ScoreIsHighScore(SingletonScript<CourtManager>.i.OurScore(), scoreType) && !hasCelebrated) {
				foreach (ParticleSystem particles in wonParticles) {
					particles.Play();
				}
				hasCelebrated = true;
			}
			
		} else if (SingletonScript<GameManager>.i.MultiplayerGame) {
			// Undoes the background that was turned on at the top of Show, since the multiplayer
			// screen is shown without it.
			Utilityx.SetVisibility(backgroundTransform, false);
			
			hotspotsMultiplayerScreen.Show();
			
			// Hidden here; ShowReplayHelper may show it again two seconds later if a recording is
			// running.
			watchReplayButton.Hide();
			
			hotspotsOnlineTransform.Find("Header/Left Score/Score Text").GetComponent<CCText>().Text = SingletonScript<CourtManager>.i.LeftScore.ToString() + " pts";
			hotspotsOnlineTransform.Find("Header/Right Score/Score Text").GetComponent<CCText>().Text = SingletonScript<CourtManager>.i.RightScore.ToString() + " pts";
			// The server's score is on the left and the client's on the right, so each side labels
			// its own column "You Scored" and the other with the opponent's name.
			if (SingletonScript<MultiplayerManager>.i.isServer) {				
				hotspotsOnlineTransform.Find("Header/Right Score/Name").GetComponent<CCText>().Text = SingletonScript<MultiplayerManager>.i.opponentName + " Scored";
				hotspotsOnlineTransform.Find("Header/Left Score/Name").GetComponent<CCText>().Text = "You Scored";
			} else {
				hotspotsOnlineTransform.Find("Header/Right Score/Name").GetComponent<CCText>().Text = "You Scored";
				hotspotsOnlineTransform.Find("Header/Left Score/Name").GetComponent<CCText>().Text = SingletonScript<MultiplayerManager>.i.opponentName + " Scored";
			}
			
			WinType winType = SingletonScript<MultiplayerManager>.i.winType;
			// Connection outcomes take precedence over the win type; if winType matches none of
			// the three values, the header text is left unchanged.
			if (endGame == EndGameType.ConnectionLost) {
				headerText.Text = "Connection Lost";
			} else if (endGame == EndGameType.OpponentQuit || endGame == EndGameType.Quit) {
				headerText.Text = "Opponent Left";
			} else if (winType == WinType.Win) {
				headerText.Text = "You Won!";
			} else if (winType == WinType.Draw) {
				headerText.Text = "Draw";
			} else if (winType == WinType.Lose) {
				headerText.Text = "You Lost";
			}
			
			//Play analytics
			Dictionary<string, string> actionDict = new Dictionary<string, string>();
			actionDict["Score"] = SingletonScript<CourtManager>.i.OurScore().ToString();
			actionDict["Their Score"] = SingletonScript<CourtManager>.i.OpponentScore().ToString();
			actionDict["Dunks"] = SingletonScript<PlayerManager>.i.MainPlayer.Dunks.ToString();
			actionDict["Dunks Attempted"] = SingletonScript<PlayerManager>.i.MainPlayer.DunksAttempted.ToString();
			Analytics.TrackEvent("Shootout End", actionDict);
			
			// The rematch button reflects the connection state at show time;
			// opponentDisconnectedEvent updates it later while the screen stays visible.
			if (!SingletonScript<MultiplayerManager>.i.connected) {
				rematchButton.SetAcceptsInput(false);
				rematchButtonText.Text = "Opponent Left";
			} else {
				rematchButton.SetAcceptsInput(true);
				rematchButtonText.Text = "Rematch";
			}
						
			// Started by name, so it can be stopped by the same string.
			StartCoroutine("ShowReplayHelper");
		}
		
		// Set after the branch so the replay coroutine and the event handlers see the screen as
		// visible from now until Hide.
		visible = true;
		StartCoroutine("GiveCoinsHelper");
	}
	
	/// <summary>
	/// Waits two seconds, then stops the recording and shows the replay button only if the screen
	/// is still visible and a recording is in progress; a Hide call during the wait makes it do
	/// nothing.
	/// </summary>
	private IEnumerator ShowReplayHelper() {
		yield return new WaitForSeconds(2.0f);
		if (!visible || !Everyplay.SharedInstance.IsRecording()) {
			yield break;
		}
		Everyplay.SharedInstance.StopRecording();
		watchReplayButton.Show();
	}
	
	/// <summary>
	/// The coin amount is computed before the multiplayer check, but multiplayer games exit without
	/// giving coins.
	/// </summary>
	private IEnumerator GiveCoinsHelper() {
		int earnedCoins = SingletonScript<GameManager>.i.CoinsForScore(SingletonScript<CourtManager>.i.OurScore());
		if (SingletonScript<GameManager>.i.MultiplayerGame) { yield break; }
		
		// After giving the coins, display updates are switched off for 1.6 seconds and then
		// switched back on.
		SingletonScript<CurrencyManager>.i.Give(earnedCoins);
		SingletonScript<CurrencyManager>.i.ShouldUpdateDisplay = false;
		
		yield return new WaitForSeconds(1.6f);
		
		SingletonScript<CurrencyManager>.i.ShouldUpdateDisplay = true;
	}
	
	/// <summary>
	/// Hides all three mode screens regardless of which one Show opened; running coroutines are not
	/// stopped, which is why ShowReplayHelper checks the visible flag.
	/// </summary>
	public void  Hide() {
		//Turn off background
		Utilityx.SetVisibility(backgroundTransform, false);
		
		arcadeScreen.Hide();
		challengesScreen.Hide();
		hotspotsMultiplayerScreen.Hide();
		
		//Revert the music track
		SingletonScript<MusicManager>.i.RevertTrack();
		
		Scoreboard.i.Hide();
		
		visible = false;
	}
	
	/// <summary>
	/// Each forwarding handler checks for a GameManager in the scene first, so no message is sent
	/// when none exists.
	/// </summary>
	void ResumeButtonPressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		
		if (FindObjectOfType(typeof(GameManager)) != null) {
			SingletonScript<GameManager>.i.gameObject.SendMessage("ResumeButtonPressed");
		}
	}
	
	void RetryButtonPressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		
		if (FindObjectOfType(typeof(GameManager)) != null) {
			SingletonScript<GameManager>.i.gameObject.SendMessage("RetryButtonPressed");
		}
	}
	
	void ReplayButtonPressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		
		if (FindObjectOfType(typeof(GameManager)) != null) {
			SingletonScript<GameManager>.i.gameObject.SendMessage("ReplayButtonPressed");
		}
	}
	
	/// <summary>
	/// Toggles between the scoreboard and the full missions screen, always showing exactly one of
	/// the two.
	/// </summary>
	void StatsButtonPressed() {
		if (Scoreboard.i.Visible) {
			Scoreboard.i.Hide();
			MissionsScreen.i.ShowFull();
		} else {
			Scoreboard.i.Show();
			MissionsScreen.i.Hide();
		}
	}
	
	/// <summary>
	/// Ignored while hidden; otherwise the rematch button is locked and relabelled so it cannot be
	/// pressed for a departed opponent.
	/// </summary>
	private void opponentDisconnectedEvent() {
		if (!visible) { return; }
		rematchButton.SetAcceptsInput(false);
		rematchButtonText.Text = "Opponent Left";
	}
	
	/// <summary>
	/// Locks the rematch button after a rematch request so it cannot be sent twice while waiting.
	/// </summary>
	private void playerWantsRematchEvent() {
		if (!visible) { return; }
		rematchButton.SetAcceptsInput(false);
		rematchButtonText.Text = "Waiting On Opponent";
	}
	
	void QuitButtonPressed() {
		if (FindObjectOfType(typeof(GameManager)) != null) {
			SingletonScript<GameManager>.i.gameObject.SendMessage("QuitButtonPressed");
		}
	}
	
	void WatchReplayPressed(UIButton button) {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		Everyplay.SharedInstance.PlayLastRecording();
	}
	
	/// <summary>
	/// Hides the header and rematch button, leaves the current match and opens the matchmaker for
	/// the same game type.
	/// </summary>
	void NewOpponentButtonPressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		
		if (FindObjectOfType(typeof(VSScreen)) != null) {
			VSScreen.i.Hide();
		}
		
		Utilityx.SetVisibility(headerTransform, false);
		rematchButton.Hide();
		
		SingletonScript<MultiplayerManager>.i.LeaveMatch();
		SingletonScript<MultiplayerManager>.i.ShowMatchmaker(SingletonScript<GameManager>.i.GameType);
	}
}
