using UnityEngine;
using Xunit;

public class PlayerPrefsxTests : EngineTestBase
{
	[Fact]
	public void ValueChangedBehindItsCheckEntryReadsAsDefault()
	{
		PlayerPrefsx.SetInt("Coins", 250);
		Assert.Equal(250, PlayerPrefsx.GetInt("Coins"));

		PlayerPrefs.SetInt("Coins", 99999);
		Assert.Equal(0, PlayerPrefsx.GetInt("Coins"));
		Assert.Equal(7, PlayerPrefsx.GetInt("Coins", 7));
	}

	[Fact]
	public void ValuesSurviveARestartThroughTheFile()
	{
		PlayerPrefsx.SetString("Name", "Ace");
		Engine.Reset();
		Assert.Equal("Ace", PlayerPrefsx.GetString("Name"));
	}
}
