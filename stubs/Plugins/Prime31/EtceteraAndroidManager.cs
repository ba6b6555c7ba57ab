// Stands in for the Prime31 Etcetera Android plug-in: its alert event.
using System;

/// <summary>The alert's answer, raised on the game's main loop with the pressed button's label.</summary>
public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	internal static void RaiseAlertButtonClicked(string buttonText)
	{
		if (alertButtonClickedEvent != null)
			alertButtonClickedEvent(buttonText);
	}
}
