// Stands in for the Prime31 Play Game Services plug-in: real-time multiplayer, relayed between two copies of the game over loopback.
using System;

/// <summary>
/// Asking for a match joins the one other copy of the game on this machine that asks too (see
/// GPGRelay: loopback TCP, port from the environment variable GPG_RELAY_PORT, default 47600).
/// One copy alone waits. Messages go to the other copy only.
/// </summary>
public static class GPGMultiplayer
{
	/// <summary>Leaves any room and looks for the other copy; the room events follow once it is found.</summary>
	public static void showPlayerSelector(int minOpponents, int maxOpponents)
	{
		PluginLoop.Ensure();
		GPGRelay.Join();
	}

	/// <summary>Leaves the room; the other copy hears that its peer left.</summary>
	public static void leaveRoom()
	{
		GPGRelay.Leave();
	}

	public static void sendReliableRealtimeMessageToAll(byte[] message)
	{
		GPGRelay.SendToPeer(message);
	}

	/// <summary>Loopback TCP loses nothing, so this is delivered like a reliable message.</summary>
	public static void sendUnreliableRealtimeMessageToAll(byte[] message)
	{
		GPGRelay.SendToPeer(message);
	}
}
