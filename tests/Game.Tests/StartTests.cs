/*
 * Starts the game from the intro scene through the host's Scenes and Commands, and checks where it
 * lands. A fresh start reaches the tutorial on the streets scene. With the FinishedTutorial pref
 * at 1 it reaches the hangar's main menu, where Single Player opens the arcade menu.
 */
using System.IO;
using GameHost;
using UnityEngine;
using Xunit;

public class StartTests : EngineTestBase
{
	[Fact]
	public void AFreshStartPlaysTheIntroThenTheTutorialScene()
	{
		Scenes.Start(Scenes.Intro);
		Commands.Run("wait 10", TextWriter.Null);

		Assert.Equal(Scenes.Streets, Application.loadedLevelName);
		Assert.Contains("Tutorial", Commands.VisibleScreens());
	}

	[Fact]
	public void AStartWithTheTutorialFinishedReachesTheMainMenu()
	{
		PlayerPrefs.SetInt("FinishedTutorial", 1);
		Scenes.Start(Scenes.Intro);
		Commands.Run("wait 15", TextWriter.Null);

		Assert.Equal(Scenes.Hangar, Application.loadedLevelName);
		Assert.True(TitleManager.i.state == MenuState.Main);
		Assert.True(Commands.Press("3D Menus/Main/Single Player", 0f, null));
		Commands.Run("wait 1", TextWriter.Null);
		Assert.True(UIScreen.Find("Menus/Arcade").Visible);
		// The engine must have counted no exceptions over the whole run.
		Assert.Equal(0, Engine.Exceptions);
	}
}
