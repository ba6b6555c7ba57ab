/*
 * Serializable record for a purchasable team: identifiers, price, level, rarity, two player slots
 * and display assets.
 */
using System;
using UnityEngine;

[Serializable ()]
public class Team {	
	public int id = 1000;
	public int displayID = 1;
	public string name = string.Empty;
	public int[] players = new int[2];
	public int cost = 1000;
	public int level;
	public bool rareItem;
	public Material flagMat;
	public Texture2D logoTex;
	public Color color = Color.white;
	
	/// <summary>
	/// Flag material, logo and color stay at their defaults here.
	/// </summary>
	public Team(int i, int d, string n, int c, int l, bool rare) {
		id = i;
		displayID = d;
		name = n;
		cost = c;
		level = l;
		rareItem = rare;
	}
	
}
