// Stands in for the Prime31 Play Game Services plug-in: the real-time room and its update status.
/// <summary>A two-player room of the loopback relay.</summary>
public class GPGRoom
{
	public string roomId;
	/// <summary>The local participant and the other copy's, once connected.</summary>
	public string localParticipantId;
	public string peerParticipantId;
	public string peerDisplayName;
}

public enum GPGRoomUpdateStatus
{
	Ok = 0,
	ClientReconnectRequired = 1,
	NetworkError = 2,
	InternalError = 3
}
