// Stands in for the SessionM plug-in: a session that is ready, and a rewards portal that opens and then closes.
using System;

public enum SessionState
{
	Stopped = 0,
	Ready = 1
}

public enum ActivityType
{
	Achievement = 0,
	Portal = 1
}

/// <summary>The SessionM session the game talks to.</summary>
public interface ISessionM
{
	SessionState GetSessionState();
	int GetUnclaimedAchievementCount();
	void LogAction(string action);
	/// <summary>Shows the activity; it reports presented at once and dismisses itself a few frames later.</summary>
	bool PresentActivity(ActivityType type);
	bool IsActivityPresented();
	void DismissActivity();
}

/// <summary>
/// The session is Ready from the start and has no unclaimed achievements. Actions are counted.
/// A presented activity (the portal) shows for <see cref="ShownFrames"/> frames and then closes.
/// </summary>
public class SessionM : ISessionM
{
	/// <summary>How many frames a presented activity stays up.</summary>
	internal const int ShownFrames = 30;

	static SessionM instance;

	int actionCount;
	bool presented;
	int presentation;

	public static ISessionM GetInstance()
	{
		if (instance == null)
			instance = new SessionM();
		return instance;
	}

	public SessionState GetSessionState()
	{
		return SessionState.Ready;
	}

	public int GetUnclaimedAchievementCount()
	{
		return 0;
	}

	public void LogAction(string action)
	{
		actionCount++;
		Console.WriteLine("SessionM: action " + action);
	}

	public bool PresentActivity(ActivityType type)
	{
		presented = true;
		int shown = ++presentation;
		Console.WriteLine("SessionM: showing " + type);
		PluginLoop.After(ShownFrames, () => {
			if (presentation == shown)
				presented = false;
		});
		return true;
	}

	public bool IsActivityPresented()
	{
		return presented;
	}

	public void DismissActivity()
	{
		presented = false;
		presentation++;
	}
}
