using System;
using System.Collections.Generic;
using System.IO;
using GameHost;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu, store and reward jobs, each played from the start as a player would: prefs set first, the
/// "Hangar" scene built through host/'s Scenes, then command lines through Commands.Run, checked on what
/// `look` and the log report.
/// </summary>
public class MenuJobsTests : EngineTestBase
{
	#region Helpers
	/// <summary>Sets ints in PlayerPrefs ("key", value, …); keys starting with '#' go through PlayerPrefsx.</summary>
	static void Prefs(params object[] kv)
	{
		for (int n = 0; n < kv.Length; n += 2)
		{
			string key = (string)kv[n];
			if (key.StartsWith("#")) PlayerPrefsx.SetInt(key.Substring(1), (int)kv[n + 1]);
			else PlayerPrefs.SetInt(key, (int)kv[n + 1]);
		}
		PlayerPrefs.Save();
	}

	/// <summary>Everything the commands and the log printed in this test.</summary>
	readonly StringWriter m_Log = new StringWriter();
	static MenuJobsTests s_Current;
	public MenuJobsTests() { s_Current = this; }

	/// <summary>Plays command lines; returns what they and the log printed. A tap comes 0.3 s after the last
	/// line, as a player's would: a button just shown takes input after 0.2 s.</summary>
	static string Do(params string[] lines)
	{
		return Capture(w => { foreach (string l in lines) { if (l.StartsWith("tap ")) Commands.Run("wait 0.3", w); Commands.Run(l, w); } });
	}

	static string Capture(Action<TextWriter> run)
	{
		StringWriter w = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(w);
		try { run(w); }
		finally { Console.SetOut(old); }
		s_Current.m_Log.Write(w.ToString());
		return w.ToString();
	}

	/// <summary>No script threw on the way.</summary>
	void NoErrors() { Assert.True(Engine.Exceptions == 0, "exceptions:\n" + m_Log); }

	static string Look() { return Do("look"); }

	/// <summary>Steps until the screen at path shows (or the time runs out); false if it never did.</summary>
	static bool WaitFor(string screen, float seconds = 30f)
	{
		for (float t = 0f; t < seconds; t += 0.25f)
		{
			if (Commands.VisibleScreens().Contains(screen)) return true;
			Do("wait 0.25");
		}
		return Commands.VisibleScreens().Contains(screen);
	}

	/// <summary>A player past the tutorial (plus the given prefs) starting the game at the intro.</summary>
	static void Start(params object[] kv)
	{
		Prefs("FinishedTutorial", 1);
		Prefs(kv);
		Capture(w => Scenes.Start(Scenes.Intro));
	}

	/// <summary>A player past the tutorial (plus the given prefs) at the main menu of "Hangar".</summary>
	static void Title(params object[] kv)
	{
		Start(kv);
		// After the intro a key skips the title camera's pan, as a player may.
		for (float t = 0f; t < 30f && !Commands.VisibleScreens().Contains("3D Menus/Main"); t += 0.5f) Do("wait 0.5", "key Space");
		Assert.True(WaitFor("3D Menus/Main", 1f), "the main menu never showed");
		Do("wait 0.6");
	}

	/// <summary>Asserts the screen shows within 3 s, then lets its fly-in end.</summary>
	static void Shows(string screen) { if (!WaitFor(screen, 3f)) Assert.Fail(screen + " not shown:\n" + Look()); Do("wait 0.6"); }

	/// <summary>Asserts that look reports this text at this path.</summary>
	static void Sees(string path, string text)
	{
		string look = Look();
		if (!look.Contains("text " + path + " = \"" + text + "\"")) Assert.Fail("no " + path + " = " + text + " in:\n" + look);
	}

	const string Dialog2 = "DialogManager/Two Button Dialog/", Dialog1 = "DialogManager/One Button Dialog/";

	/// <summary>The stars of one attribute row: F full, B blue (boost), h half, b blue half, - none.</summary>
	static string Stars(int row)
	{
		AttributeScreen a = AttributeScreen.i;
		string s = "";
		foreach (Transform star in a.attributeTransforms[row])
		{
			Material m = star.renderer.sharedMaterial;
			s += m == a.starMaterial ? "F" : m == a.blueStarMat || m == a.completedBlueStarMat ? "B" : m == a.halfStarMaterial ? "h" : m == a.blueHalfStarMat ? "b" : "-";
		}
		return s;
	}

	/// <summary>Scratches the first reward card corner to corner; asserts its prize was paid.</summary>
	static void ScratchFirstCard()
	{
		Shows("Reward Screen");
		GameObject card = GameObject.Find("Reward Screen/Card 1");
		Camera cam = Commands.CameraFor(card);
		List<string> lines = new List<string>();
		foreach (Vector3 corner in new[] { new Vector3(-0.2f, -0.2f, 0f), new Vector3(0.2f, -0.2f, 0f), new Vector3(-0.2f, 0.2f, 0f), new Vector3(0.2f, 0.2f, 0f) })
		{
			Vector3 p = cam.WorldToScreenPoint(card.transform.TransformPoint(corner));
			lines.Add((lines.Count == 0 ? "down " : "move ") + p.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
		ScratchReward prize = card.GetComponentInChildren<ScratchReward>();
		CharacterManager cm = CharacterManager.i;
		int coins = CurrencyManager.i.Amount;
		lines.Add("up");
		Do(lines.ToArray());
		Assert.Contains("Reward Screen/Continue/Label", Look());	// shown once the card is won
		switch (prize.type)
		{
		case ScratchRewardType.Coins: Assert.Equal(coins + prize.number, CurrencyManager.i.Amount); break;
		case ScratchRewardType.Shoes: Assert.True(cm.ShoesUnlocked(prize.number)); break;
		case ScratchRewardType.Team: Assert.True(cm.TeamUnlocked(prize.number)); break;
		case ScratchRewardType.Dunk: Assert.True(cm.DunkUnlocked(prize.number)); break;
		case ScratchRewardType.Ball: Assert.True(cm.BallUnlocked(prize.number)); break;
		}
		Do("tap Reward Screen/Continue", "wait 0.5");
		Assert.DoesNotContain("screen Reward Screen", Look());
	}

	/// <summary>Plays on until the game's end shows the leveling screen's Continue, checks it, and presses it.</summary>
	static void ContinueLeveling(Action check = null)
	{
		for (float t = 0f; t < 40f && !Look().Contains("Leveling/Continue/Label"); t += 0.5f) Do("wait 0.5");
		if (check != null) check();
		Do("tap Leveling/Continue");
	}

	static void Main_() { Shows("3D Menus/Main"); }
	#endregion

	#region Title menus
	[Fact]
	public void EveryTitleMenuOpensFromTheMainMenuAndBackButtonOrEscapeReturns()
	{
		Prefs("#LocalHighScore-HOTSPOTS_SCORE", 321);
		Title();
		Do("tap 3D Menus/Main/Single Player"); Shows("Menus/Arcade");
		Do("key Escape"); Main_();
		Do("tap 3D Menus/Main/Multiplayer"); Shows("Menus/Multiplayer");
		Do("tap Back/Back Button"); Main_();
		Do("tap 3D Menus/Main/Store"); Shows("Menus/Store/Teams");
		Do("tap Back/Back Button"); Main_();
		Do("tap 3D Menus/Main/Scores"); Shows("Menus/Stats");
		Do("tap Menus/Stats/Done"); Main_();
		Do("tap 3D Menus/Main/Settings"); Shows("Menus/Settings");
		Assert.Equal("", Do("tap Menus/Settings/Mute"));
		Shows("Menus/Settings");
		Do("tap Menus/Settings/Done"); Main_();
		Do("tap 3D Menus/Main/More Games"); Shows("Menus/More Games");
		Do("tap Menus/More Games/Rate Us");
		Assert.StartsWith("https://play.google.com/store/apps/details?id=", Engine.LastOpenedURL);
		Do("key Escape"); Main_();

		Do("tap 3D Menus/Main/Single Player", "wait 1", "tap Menus/Arcade/Hotspots"); Shows("Menus/Hotspots");
		Assert.Contains("text Scoreboard/High Score/Score = \"321\"", Look());
		Do("tap Back/Back Button"); Main_();

		Do("tap 3D Menus/Main/Single Player", "wait 1", "tap Menus/Arcade/Team Match"); Shows("Menus/Team Match");
		int opponent = PlayerManager.i.OpponentID;
		Assert.NotEqual(CharacterManager.i.TeamForCharID(CharacterManager.i.SelectedCharacterID).id, CharacterManager.i.TeamForCharID(opponent).id);
		Do("tap Menus/Team Match/Next Team");
		Assert.NotEqual(opponent, PlayerManager.i.OpponentID);
		Do("tap Menus/Team Match/Difficulty");
		int difficulty = PlayerPrefs.GetInt("GameDifficulty", 0);
		Assert.Contains(difficulty == 2 ? "Hard Difficulty" : "Medium Difficulty", Look());
		Do("tap Menus/Team Match/Difficulty");
		Assert.Equal(difficulty == 2 ? 1 : 2, PlayerPrefs.GetInt("GameDifficulty", 0));
		Do("key Escape"); Main_();

		Assert.False(Engine.QuitRequested);
		Do("key Escape");
		Assert.True(Engine.QuitRequested);
		NoErrors();
	}
	#endregion

	#region Store
	[Fact]
	public void TheTeamsPageViewsSwitchesAndBuysTeams_RefusingShortCoinsAndTooLowALevel()
	{
		Title("#Coins", 600, "#CurrentLevel", 3);
		Do("tap 3D Menus/Main/Store"); Shows("Menus/Store/Teams");
		Do("tap Menus/Store/Teams/Team 3");	// Sky Walkers: 800 coins, level 2
		Sees("Menus/Store/Unlock/Cost/Cost Text", "800");
		Do("tap Menus/Store/Unlock/Unlock");
		Sees(Dialog2 + "Title", "Not Enough Coins");
		Do("tap " + Dialog2 + "Cancel Button");
		Assert.DoesNotContain(Dialog2, Look());

		Do("tap Menus/Store/Teams/Team 2");	// Street Kings: 500 coins
		Sees("Menus/Store/Attributes/Name", "Street 1");
		Do("tap Menus/Store/Teams/Switch");
		Sees("Menus/Store/Attributes/Name", "Street 2");
		Do("tap Menus/Store/Unlock/Unlock");
		Sees(Dialog2 + "Title", "Get Team");
		Do("tap " + Dialog2 + "Button 1", "wait 1");
		CharacterManager cm = CharacterManager.i;
		Assert.Equal(100, CurrencyManager.i.Amount);
		Assert.True(cm.TeamUnlocked(1001) && cm.ShoesUnlocked(1002) && cm.ShoesUnlocked(1003));
		Assert.Equal(1002, cm.SelectedCharacterID);
		Do("wait 2"); Sees("Coins/Coins Text", "100");

		Do("tap Menus/Store/Teams/Next Page");	// 11 teams: two on page 2
		string page2 = Look();
		Assert.Contains("Teams/Team 2/Label", page2);
		Assert.DoesNotContain("Teams/Team 3/Label", page2);
		Do("tap Menus/Store/Teams/Team 2");	// Thunder Bolts: level 12
		Sees("Menus/Store/Unlock/Requires/Requires Text", "Level 12");
		Assert.DoesNotContain("Menus/Store/Unlock/Unlock/Label", Look());
		NoErrors();
	}

	[Fact]
	public void TheDunksPageBuysADunk_TheCoinsPageShowsCoins_StarsFollowPlayerShoesAndBall()
	{
		Title("#Coins", 700, "#CurrentLevel", 5, "#SelectedBall", 1002);
		Do("tap 3D Menus/Main/Store"); Shows("Menus/Store/Teams");
		string plain = Stars(0), shoes = Stars(2);
		Assert.Equal("FFb--", plain);	// 0.4 is two stars; ball 1002 boosts shooting by half a star
		Assert.Equal("FF---", shoes);	// the player's own shoes don't boost dunking
		Do("tap Menus/Store/Teams/Team 5");	// a better shooter
		Assert.NotEqual(plain, Stars(0));
		Do("tap Menus/Store/Teams/Switch");	// the teammate's shoes boost dunking more
		Assert.NotEqual(shoes, Stars(2));

		Do("tap Menus/Store/Teams/Dunks Tab"); Shows("Menus/Store/Dunks");
		Sees(Dialog1 + "Title", "Dunking Update");
		Do("tap " + Dialog1 + "Button 1");
		Do("tap Menus/Store/Dunks/Dunk Group/Dunk 3");	// Reverse: 600 coins, level 4
		Sees("Menus/Store/Dunks/Dunk Name", "Reverse");
		Do("tap Menus/Store/Unlock Dunk/Unlock");
		Sees(Dialog2 + "Title", "Get Dunk");
		Do("tap " + Dialog2 + "Button 1");
		Assert.True(CharacterManager.i.DunkUnlocked(1002));
		Assert.Equal(100, CurrencyManager.i.Amount);
		Do("tap Menus/Store/Dunks/Dunk Group/Dunk 4");	// Between The Legs: level 6
		Sees("Menus/Store/Unlock Dunk/Requires/Requires Text", "Level 6");
		Do("tap Menus/Store/Dunks/Dunk Group/Dunk 2", "tap Menus/Store/Unlock Dunk/Unlock");	// 300 coins
		Sees(Dialog2 + "Title", "Not Enough Coins");
		Do("tap " + Dialog2 + "Button 1"); Shows("Menus/Store/Coins");	// "Get Coins"
		Do("wait 2"); Sees("Coins/Coins Text", "100");
		Assert.False(CharacterManager.i.DunkUnlocked(1001));
		NoErrors();
	}
	#endregion

	#region Stats
	[Fact]
	public void TheStatsScreenShowsAllTimeFiguresAndResets_InAGameItSwitchesToThisGame()
	{
		Title("#2pt Shots Made", 7, "#2pt Shots Attempted", 9, "#Blocks", 4, "FinishedHotspotsTutorial", 1);
		Do("tap 3D Menus/Main/Scores"); Shows("Menus/Stats");
		Sees("Menus/Stats/subheaderText", "ALL-TIME");
		Sees("Menus/Stats/shotsText", "7 / 9 2pt Shots (77%)");
		Sees("Menus/Stats/blocksText", "4 Blocks");
		Do("tap Menus/Stats/Reset");
		Sees("Menus/Stats/shotsText", "0 / 0 2pt Shots (100%)");
		Assert.Equal(0, PlayerPrefsx.GetInt("Blocks"));
		Do("tap Menus/Stats/Done"); Main_();

		// In a game: pause, Stats, this game's figures, then the other category.
		Do("tap 3D Menus/Main/Single Player", "tap Menus/Arcade/Hotspots"); Shows("Menus/Hotspots");
		Do("tap Menus/Hotspots/Play", "wait 8", "key Escape"); Shows("Pause");
		Do("tap Pause/Buttons/Stats"); Shows("Menus/Stats");
		Sees("Menus/Stats/subheaderText", "CURRENT GAME");
		Do("tap Menus/Stats/Next");
		Sees("Menus/Stats/subheaderText", "ALL-TIME");
		Do("tap Menus/Stats/Previous");
		Sees("Menus/Stats/subheaderText", "CURRENT GAME");
		Do("tap Menus/Stats/Done"); Shows("Pause");
		NoErrors();
	}
	#endregion

	#region In a game
	[Fact]
	public void InAGameTheHeaderShowsThePOWText_TheHiddenStickGivesNoInput_ControlsShownDuringTheirSlideDownStay()
	{
		Title();
		Do("tap 3D Menus/Main/Single Player", "tap Menus/Arcade/Practice", "wait 8");
		Controller c = Controller.i;
		Assert.True(c.Visible && c.rightButton.Visible);
		Assert.Contains("text HUD/Header/POW/POW Text", Look());

		Vector3 p = Commands.CameraFor(c.joystick.stick.gameObject).WorldToScreenPoint(c.joystick.stick.position);
		Engine.TouchDown(p.x, p.y);
		Do("wait 0.1");
		Engine.TouchMove(p.x + 60f, p.y);
		Do("wait 0.2");
		Assert.True(c.joystick.GetInput().x > 0.5f);
		c.Hide(true);
		Do("wait 0.2");
		Assert.True(c.joystick.GetInput() == Vector2.zero, "input " + c.joystick.GetInput());
		Engine.TouchUp();
		c.Show(true);
		Do("wait 0.5");

		c.Hide(false);
		Do("wait 0.1");
		c.Show(false);
		Do("wait 1");
		Assert.True(c.Visible && c.leftButton.Visible && c.rightButton.Visible && c.joystick.active);
		NoErrors();
	}
	#endregion

	#region Launch notices, ads, SessionM
	[Fact]
	public void TheShootingUpdateShowsOnce_TheInterstitialShowsOnAMenuLaunch_TheSessionMPortalOpens()
	{
		Title("FirstLaunch", 1);
		Sees(Dialog1 + "Title", "Shooting Update");
		Do("tap " + Dialog1 + "Button 1", "wait 0.5");
		Assert.DoesNotContain(Dialog1, Look());
		Assert.Equal(110, PlayerPrefsx.GetInt("VersionNumber"));

		Assert.Contains("SessionM: showing Portal", Do("tap Widgets/SessionM"));

		// Back from a game the menus launch again: an interstitial first, and no notice.
		Do("tap 3D Menus/Main/Single Player", "tap Menus/Arcade/Practice", "wait 6", "key Escape"); Shows("Pause");
		string relaunch = Do("tap Pause/Buttons/Quit", "wait 0.5");
		Assert.Contains("showing interstitial", relaunch);
		Assert.True(WaitFor("3D Menus/Main"), "no main menu after the ad");
		Assert.False(AdManager.i.ShowingInterstitial());
		Do("wait 1");
		Assert.DoesNotContain(Dialog1, Look());
		NoErrors();
	}
	#endregion

	#region Rewards
	[Fact]
	public void TheComeBackRewardAndTheLevelUpAfterAGameEachPayAScratchedCard()
	{
		// A reward scheduled long ago is due when the title opens.
		PlayerPrefs.SetString("ScheduledNotification", "GIVE_REWARD");
		PlayerPrefsx.SetInt("LastYearGIVE_REWARD", 2020);
		Start("#LevelProgress", 90);
		Assert.True(WaitFor("Reward Screen", 20f), "no come-back reward");
		ScratchFirstCard();
		Assert.True(WaitFor("3D Menus/Main"), "no main menu after the reward");
		Assert.Equal("", PlayerPrefs.GetString("ScheduledNotification", ""));

		// A short Team Match (the clock is the scene's setting); at its end the leveling bar fills past a level.
		TitleManager.i.gameManager.GetComponent<GameManager>().arcadeGameLength = 4f;
		Do("wait 0.6", "tap 3D Menus/Main/Single Player", "tap Menus/Arcade/Team Match"); Shows("Menus/Team Match");
		Do("wait 0.5", "tap Menus/Team Match/Play");
		ContinueLeveling(() => {
			Sees("Leveling/Header", "LEVEL COMPLETE!");
			Sees("Leveling/Level", "LEVEL 2");
			Assert.Equal(2, PlayerPrefsx.GetInt("CurrentLevel"));
		});
		ScratchFirstCard();
		NoErrors();
	}
	#endregion

	#region Missions
	[Fact]
	public void TheEndGameScreensButtonTogglesTheScoreboardAndTheMissionsScreen()
	{
		Title("FinishedHotspotsTutorial", 1, "#CurrentMission", 1);
		// A short Hotspots round (the round time is the scene's setting).
		HotspotsGameManager.i.hotspotsGameTime = 2f;
		Do("tap 3D Menus/Main/Single Player", "tap Menus/Arcade/Hotspots"); Shows("Menus/Hotspots");
		Do("tap Menus/Hotspots/Play");
		ContinueLeveling();
		Assert.True(WaitFor("End Game/Hotspots", 10f), "no end-game screen");
		Do("wait 1");
		Do("tap End Game/Hotspots/Stats"); Shows("Menus/Missions");
		Assert.DoesNotContain("screen Scoreboard", Look());
		Sees("Menus/Missions/Full/Header", "NEXT CHALLENGE");
		Sees("Menus/Missions/Full/Mission", MissionManager.i.missions[1].description);
		Do("tap End Game/Hotspots/Stats"); Shows("Scoreboard");
		Assert.DoesNotContain("screen Menus/Missions", Look());
		NoErrors();
	}
	#endregion
}
