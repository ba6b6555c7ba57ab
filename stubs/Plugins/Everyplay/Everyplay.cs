// Stands in for the Everyplay plug-in: gameplay recording state (nothing is captured).
using System;

/// <summary>
/// Recording is supported; StartRecording/StopRecording keep whether a recording runs and
/// whether there is a last recording to play. Playing it opens nothing on this machine.
/// </summary>
public class Everyplay
{
	static readonly Everyplay sharedInstance = new Everyplay();

	bool recording;
	bool hasRecording;
	bool disableSingleCoreDevices;
	bool lowMemoryDevice;

	public static Everyplay SharedInstance
	{
		get { return sharedInstance; }
	}

	public void SetDisableSingleCoreDevices(bool state)
	{
		disableSingleCoreDevices = state;
	}

	public void SetLowMemoryDevice(bool state)
	{
		lowMemoryDevice = state;
	}

	public bool IsSupported()
	{
		return true;
	}

	public bool IsRecordingSupported()
	{
		return true;
	}

	public void StartRecording()
	{
		recording = true;
	}

	public bool IsRecording()
	{
		return recording;
	}

	public void StopRecording()
	{
		if (recording)
			hasRecording = true;
		recording = false;
	}

	public void PlayLastRecording()
	{
		if (hasRecording)
			Console.WriteLine("Everyplay: playing the last recording");
	}
}
