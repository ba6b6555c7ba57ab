// Stands in for the Vungle Android plug-in: its ad start and end events.
using System;

/// <summary>The ad's start and end, raised on the game's main loop.</summary>
public static class VungleAndroidManager
{
	public static event Action onAdStartEvent;
	public static event Action onAdEndEvent;

	internal static void RaiseAdStart()
	{
		if (onAdStartEvent != null)
			onAdStartEvent();
	}

	internal static void RaiseAdEnd()
	{
		if (onAdEndEvent != null)
			onAdEndEvent();
	}
}
