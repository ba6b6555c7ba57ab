// Stands in for the AppLovin plug-in: interstitials that show and then close.
using System;

/// <summary>
/// After PreloadInterstitial an interstitial is ready (and the next one is preloaded as soon as
/// one shows). ShowInterstitial makes IsInterstitialShowing true for <see cref="ShownFrames"/>
/// frames, then false.
/// </summary>
public static class AppLovin
{
	internal const int ShownFrames = 30;

	static bool initialized;
	static bool preloaded;
	static bool showing;
	static int shows;

	public static void InitializeSdk()
	{
		initialized = true;
	}

	public static void PreloadInterstitial()
	{
		preloaded = true;
	}

	public static bool HasPreloadedInterstitial()
	{
		return preloaded;
	}

	public static void ShowInterstitial()
	{
		showing = true;
		int shown = ++shows;
		Console.WriteLine("AppLovin: showing interstitial");
		PluginLoop.After(ShownFrames, () => {
			if (shows == shown)
				showing = false;
		});
	}

	public static bool IsInterstitialShowing()
	{
		return showing;
	}
}
