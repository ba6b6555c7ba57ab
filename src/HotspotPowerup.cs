/// <summary>
/// The power-ups a power-up hotspot can carry. Hotspot draws one with Random.Range(0, 5), so
/// there are exactly five, 0 to 4.
/// </summary>
public enum HotspotPowerup {
	DoublePoints = 0,
	ExtraTime = 1,
	ExtraBall = 2,
	FullDunkPower = 3,
	Fireball = 4
}
