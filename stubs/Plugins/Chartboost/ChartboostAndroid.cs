// Stands in for the Chartboost Android plug-in: interstitials that show and then close.
using System;

/// <summary>
/// A cached interstitial is there after cacheInterstitial; showing one (cached or not) closes it
/// after <see cref="ShownFrames"/> frames with ChartboostAndroidManager.didFinishInterstitialEvent.
/// </summary>
public static class ChartboostAndroid
{
	internal const int ShownFrames = 30;

	static bool cached;

	public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession)
	{
	}

	public static void cacheInterstitial()
	{
		cached = true;
	}

	public static bool hasCachedInterstitial()
	{
		return cached;
	}

	public static void showInterstitial()
	{
		cached = false;
		Console.WriteLine("Chartboost: showing interstitial");
		PluginLoop.After(ShownFrames, () => ChartboostAndroidManager.RaiseDidFinishInterstitial("Default"));
	}
}
