/*
 * Checks PlayerPrefsx against raw PlayerPrefs: what PlayerPrefsx writes reads back, a value
 * overwritten straight through PlayerPrefs reads as the default, a string survives Engine.Reset,
 * and arrays round-trip, including empty ones.
 */
using UnityEngine;
using Xunit;

public class PlayerPrefsxTests : EngineTestBase
{
	[Fact]
	public void ValueChangedBehindItsCheckEntryReadsAsDefault()
	{
		PlayerPrefsx.SetInt("Coins", 250);
		Assert.Equal(250, PlayerPrefsx.GetInt("Coins"));

		// This bypasses PlayerPrefsx, so it must reject the stored value and return 0, or the
		// default given as the second argument.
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

	[Fact]
	public void EmptyArraysAndOnesFailingTheirCheckReadBackEmpty()
	{
		PlayerPrefsx.SetStringArray("Names", new string[0]);
		Assert.Empty(PlayerPrefsx.GetStringArray("Names"));
		PlayerPrefsx.SetIntArray("Ids", new int[0]);
		Assert.Empty(PlayerPrefsx.GetIntArray("Ids"));

		PlayerPrefsx.SetIntArray("Ids", new[] { 1000, 1002 });
		Assert.Equal(new[] { 1000, 1002 }, PlayerPrefsx.GetIntArray("Ids"));
		// This raw string replaces the array PlayerPrefsx wrote, so reading it back must give an
		// empty array rather than three ids.
		PlayerPrefs.SetString("Ids", "1000|1002|1004");
		Assert.Empty(PlayerPrefsx.GetIntArray("Ids"));
	}
}
