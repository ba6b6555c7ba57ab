// Stands in for the Prime31 Play Game Services plug-in: the real-time multiplayer events.
using System;

/// <summary>The room and message events of real-time multiplayer, raised on the game's main loop.</summary>
public static class GPGMultiplayerManager
{
	public static event Action<bool> onWaitingRoomCompletedEvent;
	public static event Action<GPGRoom, GPGRoomUpdateStatus> onJoinedRoomEvent;
	public static event Action<GPGRoom, GPGRoomUpdateStatus> onRoomCreatedEvent;
	public static event Action onConnectedToRoomEvent;
	public static event Action<GPGRoom, GPGRoomUpdateStatus> onRoomConnectedEvent;
	public static event Action<string, byte[]> onRealTimeMessageReceivedEvent;

	internal static void RaiseRoomCreated(GPGRoom room)
	{
		if (onRoomCreatedEvent != null)
			onRoomCreatedEvent(room, GPGRoomUpdateStatus.Ok);
	}

	internal static void RaiseJoinedRoom(GPGRoom room)
	{
		if (onJoinedRoomEvent != null)
			onJoinedRoomEvent(room, GPGRoomUpdateStatus.Ok);
	}

	internal static void RaiseConnectedToRoom()
	{
		if (onConnectedToRoomEvent != null)
			onConnectedToRoomEvent();
	}

	internal static void RaiseRoomConnected(GPGRoom room)
	{
		if (onRoomConnectedEvent != null)
			onRoomConnectedEvent(room, GPGRoomUpdateStatus.Ok);
	}

	internal static void RaiseWaitingRoomCompleted(bool success)
	{
		if (onWaitingRoomCompletedEvent != null)
			onWaitingRoomCompletedEvent(success);
	}

	internal static void RaiseMessageReceived(string senderParticipantId, byte[] message)
	{
		if (onRealTimeMessageReceivedEvent != null)
			onRealTimeMessageReceivedEvent(senderParticipantId, message);
	}
}
