// Stands in for the Chartboost Android plug-in: its interstitial event.
using System;

/// <summary>Raised on the game's main loop when a shown interstitial closes.</summary>
public static class ChartboostAndroidManager
{
	public static event Action<string> didFinishInterstitialEvent;

	internal static void RaiseDidFinishInterstitial(string location)
	{
		if (didFinishInterstitialEvent != null)
			didFinishInterstitialEvent(location);
	}
}
