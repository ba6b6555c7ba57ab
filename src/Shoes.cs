/*
 * Serializable record for purchasable shoes holding identifiers, price, level, rarity and dunk,
 * steal and speed modifiers.
 */
using System;
using UnityEngine;

[Serializable ()]
public class Shoes {
	public int id = 1000;
	public int displayID = 1;
	public string name = string.Empty;
	public int cost = 200;
	public int level = 0;
	public float dunkAbility = 0f;
	public float stealAbility = 0f;
	public float speedAbility = 0f;
	public bool rareItem = false;
	
	/// <summary>
	/// The parameterless constructor keeps the field defaults: id 1000, cost 200, level and
	/// abilities zero, not rare.
	/// </summary>
	public Shoes() {
		
	}
	 
	public Shoes(int i, int d, string n, int c, int l, bool rare, float dunk, float steal, float speed) {
		id = i;
		displayID = d;
		name = n;
		cost = c;
		level = l;
		rareItem = rare;
		dunkAbility = dunk;
		stealAbility = steal;
		speedAbility = speed;
	}	
}
