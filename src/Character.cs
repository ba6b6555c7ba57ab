/*
 * ScriptableObject asset that holds a character's texture, id, cost, names and speed, aggression
 * and accuracy ratings.
 */
using UnityEngine;

public class Character : ScriptableObject {
	public Texture2D bodyTexture;
	
	public int id = 1000;
	public int cost = 500;
	
	public string playerName = "Base";
	public string teamName = "Base";
	//Attributes
	public int speed = 50;
	public int agression = 50;
	public int accuracy = 50;
}
