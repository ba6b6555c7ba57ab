/// <summary>
/// The first int of every multiplayer packet, as MultiplayerManager.ReceivePacket reads it. The
/// ints are fixed where senders once wrote bare numbers (0, 1, 2, 3, 6, 9, 12, 25); the others
/// only have to be unique.
/// </summary>
public enum PacketType {
	#region Handshake
	/// <summary>The peer left the match. No payload.</summary>
	DISCONNECT = 0,
	/// <summary>float seed, string alias, int character, int shoes, int ball.</summary>
	OPPONENT_READY = 1,
	/// <summary>string alias, int character, int shoes, int ball.</summary>
	OPPONENT_READY_ACK = 2,
	/// <summary>Server to client: float start time. Client to server: no payload.</summary>
	MATCH_START_TIME = 3,
	/// <summary>Clock sync sample, see NetworkTime.</summary>
	TIME_REQUEST = 4,
	/// <summary>The client finished its clock sync. No payload.</summary>
	CLOCK_SYNC = 5,
	/// <summary>No payload.</summary>
	OPPONENT_WANTS_REMATCH = 6,
	#endregion

	#region Modes
	/// <summary>int n, n Vector3 obstacles, int m, m Vector3 hotspots.</summary>
	START_ROUND = 8,
	/// <summary>The Hotspots round is over. No payload.</summary>
	END_ROUND = 9,
	/// <summary>int n, n int hotspot numbers.</summary>
	START_TURN = 10,
	/// <summary>No payload.</summary>
	END_TURN = 11,
	/// <summary>int spot.</summary>
	SHOOTING_SPOT = 12,
	/// <summary>int EndGameType.</summary>
	GAME_END = 25,
	#endregion

	#region Players
	/// <summary>float time, int player, float velocity, Vector3 position, Quaternion rotation, Vector3 direction.</summary>
	PLAYER_UPDATE = 13,
	/// <summary>float time, int player, Vector3 position, int rack.</summary>
	GRAB_BALL = 14,
	/// <summary>float time, int player, Vector3 position, Vector3 target.</summary>
	SHOOT_JUMP = 15,
	/// <summary>float time, int player, int made, float time difference, int n, n int opponents.</summary>
	SHOOT_RELEASE = 16,
	/// <summary>float time, int player, Vector3 position, int shoes, int costume variant.</summary>
	DUNK = 17,
	/// <summary>float time, int player, int made.</summary>
	DUNK_RELEASE = 18,
	/// <summary>int player, int points, int ShotType.</summary>
	SCORE = 19,
	/// <summary>float time, int player, Vector3 position, Vector3 velocity.</summary>
	STUN = 20,
	/// <summary>float time, int player, int taunt.</summary>
	TAUNT = 21,
	/// <summary>float time, int player.</summary>
	PASS = 22
	#endregion
}
