/// <summary>
/// What a scratch-off card grants. ScratchReward.type is serialized in prefabs, so the ints must
/// stay as they are. Coins pays <c>number</c> coins; the others unlock the item with id
/// <c>number</c>.
/// </summary>
public enum ScratchRewardType {
	Coins = 0,
	Dunk = 1,
	Team = 2,
	Shoes = 3,
	Ball = 4
}
