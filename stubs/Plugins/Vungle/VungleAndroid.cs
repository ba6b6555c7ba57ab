// Stands in for the Vungle Android plug-in: video ads that start and then end.
using System;

/// <summary>
/// playModalAd raises VungleAndroidManager.onAdStartEvent at once and onAdEndEvent
/// <see cref="ShownFrames"/> frames later, so every start is matched by its end.
/// </summary>
public static class VungleAndroid
{
	internal const int ShownFrames = 30;

	public static void init(string appId)
	{
	}

	public static void playModalAd(bool incentivized)
	{
		PluginLoop.Ensure();
		Console.WriteLine("Vungle: playing ad");
		VungleAndroidManager.RaiseAdStart();
		PluginLoop.After(ShownFrames, () => VungleAndroidManager.RaiseAdEnd());
	}
}
