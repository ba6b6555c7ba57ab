// Stands in for the Prime31 Etcetera Android plug-in: the native alert dialog, answered with its first button.
using System;

/// <summary>
/// An alert is "pressed" at once on its first (positive) button: the label arrives through
/// EtceteraAndroidManager.alertButtonClickedEvent on the next frame.
/// </summary>
public static class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton)
	{
		Answer(title, message, positiveButton);
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Answer(title, message, positiveButton);
	}

	static void Answer(string title, string message, string button)
	{
		Console.WriteLine("Alert: " + title + ": " + message + " [" + button + "]");
		PluginLoop.After(1, () => EtceteraAndroidManager.RaiseAlertButtonClicked(button));
	}
}
