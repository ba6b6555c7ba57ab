/// <summary>
/// Why a multiplayer match was dropped: the opponent sent the leave packet, or the handshake ran
/// out of time. Not sent over the network.
/// </summary>
public enum DisconnectReason {
	OpponentLeft,
	Timeout
}
