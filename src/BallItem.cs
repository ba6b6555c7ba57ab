/*
 * Serializable record for a purchasable ball: identifiers, price, level, rarity and shooting
 * modifiers.
 */
using System;
using UnityEngine;

[Serializable ()]
public class BallItem {
	public int id = 1000;
	public int displayID = 1;
	public string name = string.Empty;
	public int cost = 200;
	public int level;
	public float shooting2PtAbility;
	public float shooting3PtAbility;
	public bool rareItem;
	
	/// <summary>
	/// Rarity comes before the two shooting values in the argument order.
	/// </summary>
	public BallItem(int i, int d, string n, int c, int l, bool r, float two, float three) {
		id = i;
		displayID = d;
		name = n;
		cost = c;
		level = l;
		rareItem = r;
		shooting2PtAbility = two;
		shooting3PtAbility = three;
	}
	
}
