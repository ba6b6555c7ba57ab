/// <summary>
/// The pages (tabs) of the store roster that Playerboard shows. Teams is 0, so the default page
/// is the teams page.
/// </summary>
public enum RosterState {
	Teams = 0,
	Dunks = 1,
	Coins = 2,
	Balls = 3
}
