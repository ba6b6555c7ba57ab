/// <summary>
/// The game events that missions and daily challenges count. Challenge.targetEvent is
/// serialized, and parsed from the challenge CSV by name or number; 0 is None and never counts.
/// </summary>
public enum ChallengeEvent {
	None = 0,
	/// <summary>Points scored by the main player.</summary>
	Points = 1,
	/// <summary>Shots made by the main player, dunks included.</summary>
	Shots = 2,
	/// <summary>Three-point shots made (not dunks).</summary>
	ThreePointers = 3,
	/// <summary>Dunks made.</summary>
	Dunks = 4,
	/// <summary>Shots made one after another; a miss starts the count again.</summary>
	ShotsInARow = 5,
	/// <summary>Times the dunk power bar was filled.</summary>
	FullDunkPower = 6
}
