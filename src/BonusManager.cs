/*
 * Collects named score bonuses in a singleton list, merging repeated names by summing their
 * amounts; Reset empties the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable ()]
public class ScoreBonus {
	public string name;
	public int amount;
	
	public ScoreBonus(string n, int a) {
		name = n; amount = a;	
	}
}
	

public class BonusManager : SingletonScript<BonusManager> {
	private List<ScoreBonus> bonuses;
		
	public List<ScoreBonus> Bonuses {
		get { return bonuses; }
	}
	
	void Awake() {
		bonuses = new List<ScoreBonus>();
	}
	
	public void Reset() {
		bonuses.Clear();
	}
	
	/// <summary>
	/// Linear search by exact name, so adding 50 and then 30 under one name leaves a single entry
	/// worth 80.
	/// </summary>
	public void AddBonus(string name, int amount) {
		foreach(ScoreBonus bonus in bonuses) {
			if(bonus.name == name) {
				bonus.amount += amount;
				return;
			}	
		}
		
		bonuses.Add( new ScoreBonus(name, amount) );
	}
}
