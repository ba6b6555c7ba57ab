using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Makes the players of a game from CharacterManager's prefabs and keeps them in slot order
/// (Players[i].PlayerNum == i). Arcade has four: the main player and a bot teammate on team 0,
/// the opponent and its teammate on team 1. The multiplayer modes have two, the host's player in
/// slot 0 (team 0) and the client's in slot 1 (team 1), both shooting at the right basket, so the
/// slots agree on both machines. The other modes have the main player alone.
/// </summary>
public class PlayerManager : SingletonScript<PlayerManager>
{
	public AudioClip cheerClip;
	public AudioClip[] clapClips = new AudioClip[0];
	
	// The arcade opponent outlives the scene reload that restarts an arcade game.
	private static int opponentID = -1;
	
	private List<Player> players = new List<Player>();
	private Player mainPlayer;
	
	#region Public Properties
	
	/// <summary>
	/// The players in slot order.
	/// </summary>
	public List<Player> Players
	{
		get
		{
			players.RemoveAll(p => p == null);
			return players;
		}
	}
	
	/// <summary>
	/// The local human player (on the title screen, the title model).
	/// </summary>
	public Player MainPlayer
	{
		get { return mainPlayer; }
		set { mainPlayer = value; }
	}
	
	/// <summary>
	/// Character id of the arcade opponent; a random other team's player until one is picked.
	/// </summary>
	public int OpponentID
	{
		get
		{
			if (opponentID < 0)
			{
				RandomizeOpponent();
			}
			return opponentID;
		}
		set { opponentID = value; }
	}
	
	#endregion
	
	#region Public Methods
	
	/// <summary>
	/// Replaces the players with the ones the current mode needs.
	/// </summary>
	public void NewGame()
	{
		ClearPlayers();
		
		GameManager gm = SingletonScript<GameManager>.i;
		CharacterManager cm = SingletonScript<CharacterManager>.i;
		int selected = cm.SelectedCharacterID;
		
		if (gm.GameType == GameType.Arcade)
		{
			Player main = AddPlayer(cm.InstantiatePlayer(selected), 0, false);
			Player mate = AddPlayer(cm.InstantiatePlayer(cm.OtherCharForID(selected)), 0, true);
			Player opponent = AddPlayer(cm.InstantiatePlayer(OpponentID), 1, true);
			Player opponentMate = AddPlayer(cm.InstantiatePlayer(cm.OtherCharForID(OpponentID)), 1, true);
			
			main.Teammate = mate;
			mate.Teammate = main;
			opponent.Teammate = opponentMate;
			opponentMate.Teammate = opponent;
			
			mainPlayer = main;
		}
		else if (gm.GameType == GameType.ArcadeOneOnOne)
		{
			mainPlayer = AddPlayer(cm.InstantiatePlayer(selected), 0, false);
			AddPlayer(cm.InstantiatePlayer(OpponentID), 1, true);
		}
		else if (gm.MultiplayerGame)
		{
			MultiplayerGameManager mgm = SingletonScript<MultiplayerGameManager>.i;
			MultiplayerManager mm = SingletonScript<MultiplayerManager>.i;
			bool isServer = mm.isServer;
			
			int opponentChar = mgm.opponentSelectedCharacter >= 0 ? mgm.opponentSelectedCharacter : RandomOtherCharacter(selected);
			Player mine = cm.InstantiatePlayer(selected);
			Player theirs = mgm.opponentSelectedShoes >= 0 ? cm.InstantiatePlayer(opponentChar, mgm.opponentSelectedShoes) : cm.InstantiatePlayer(opponentChar);
			
			Player server = AddPlayer(isServer ? mine : theirs, 0, false);
			Player client = AddPlayer(isServer ? theirs : mine, 1, false);
			server.TargetBasket = RightBasket();
			client.TargetBasket = RightBasket();
			
			mainPlayer = isServer ? server : client;
			mm.serverPlayer = server;
			mm.clientPlayer = client;
			mm.opponentPlayer = isServer ? client : server;
		}
		else
		{
			mainPlayer = AddPlayer(cm.InstantiatePlayer(selected), 0, false);
		}
		
		if (SingletonScript<Controller>.Exists())
		{
			SingletonScript<Controller>.i.MainPlayer = mainPlayer;
		}
	}
	
	/// <summary>
	/// Adds a computer player at pos on a team (charID -1: the main player's teammate for team 0,
	/// the arcade opponent for team 1). It starts idle; StartThinking sets it going.
	/// </summary>
	public Bot AddBot(Vector3 pos, int team, int charID = -1)
	{
		CharacterManager cm = SingletonScript<CharacterManager>.i;
		if (charID < 0)
		{
			charID = team == 0 ? cm.OtherCharForID(cm.SelectedCharacterID) : OpponentID;
		}
		
		Player player = AddPlayer(cm.InstantiatePlayer(charID), team, true);
		player.transform.position = pos;
		return player.GetComponent<Bot>();
	}
	
	/// <summary>
	/// Forgets a player (the caller destroys it).
	/// </summary>
	public void RemoveBot(Player player)
	{
		players.Remove(player);
		if (mainPlayer == player)
		{
			mainPlayer = null;
		}
		Renumber();
	}
	
	/// <summary>
	/// Destroys every player.
	/// </summary>
	public void ClearPlayers()
	{
		foreach (Player p in players)
		{
			if (p != null)
			{
				if (p.HoldingBall != null)
				{
					p.HoldingBall.Free();
				}
				Destroy(p.gameObject);
			}
		}
		players.Clear();
		mainPlayer = null;
	}
	
	/// <summary>
	/// The player in a slot, or null.
	/// </summary>
	public Player PlayerForNum(int num)
	{
		foreach (Player p in Players)
		{
			if (p.PlayerNum == num)
			{
				return p;
			}
		}
		return null;
	}
	
	/// <summary>
	/// A team's players in slot order.
	/// </summary>
	public List<Player> PlayersForTeamNum(int team)
	{
		List<Player> list = new List<Player>();
		foreach (Player p in Players)
		{
			if (p.TeamNum == team)
			{
				list.Add(p);
			}
		}
		return list;
	}
	
	/// <summary>
	/// True when someone on the main player's team holds a ball.
	/// </summary>
	public bool TeamHasBall()
	{
		if (mainPlayer == null)
		{
			return false;
		}
		foreach (Player p in Players)
		{
			if (p.TeamNum == mainPlayer.TeamNum && p.HoldingBall != null)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Picks a new arcade opponent from another team than the main player's.
	/// </summary>
	public void RandomizeOpponent()
	{
		opponentID = RandomOtherCharacter(SingletonScript<CharacterManager>.i.SelectedCharacterID);
	}
	
	#endregion
	
	#region Private Methods
	
	/// <summary>
	/// Puts a new player in the next slot, on a team, attacking the team's basket. Bots get a Bot;
	/// the human player has none.
	/// </summary>
	private Player AddPlayer(Player player, int team, bool bot)
	{
		player.TeamNum = team;
		player.PlayerNum = players.Count;
		player.TargetBasket = SingletonScript<CourtManager>.i.BasketForTeam(team);
		player.computerControlled = bot;
		
		Bot b = player.GetComponent<Bot>();
		if (bot && b == null)
		{
			player.gameObject.AddComponent<Bot>();
		}
		else if (!bot && b != null)
		{
			DestroyImmediate(b);
		}
		
		player.transform.position = StartPosition(team, players.Count);
		player.transform.rotation = Quaternion.LookRotation(team == 0 ? Vector3.right : Vector3.left);
		
		players.Add(player);
		return player;
	}
	
	/// <summary>
	/// Where a new player stands until the mode moves it: the title character's spot for the first
	/// player, otherwise a spot on the team's half.
	/// </summary>
	private Vector3 StartPosition(int team, int slot)
	{
		if (slot == 0 && Court.current != null)
		{
			Transform t = Court.current.Location("Title Character Transform");
			if (t != null)
			{
				return t.position;
			}
		}
		float side = team == 0 ? -1f : 1f;
		return new Vector3(side * (10f + 4f * slot), 0f, (slot % 2 == 0 ? -5f : 5f));
	}
	
	private void Renumber()
	{
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i] != null)
			{
				players[i].PlayerNum = i;
			}
		}
	}
	
	private Basket RightBasket()
	{
		return SingletonScript<CourtManager>.i.RightBasket;
	}
	
	/// <summary>
	/// A random character from a team other than avoidID's (avoidID's teammate when there is no
	/// other team).
	/// </summary>
	private int RandomOtherCharacter(int avoidID)
	{
		CharacterManager cm = SingletonScript<CharacterManager>.i;
		int teammate = cm.OtherCharForID(avoidID);
		List<int> choices = new List<int>();
		if (cm.playerIDs != null)
		{
			foreach (int id in cm.playerIDs)
			{
				if (id != avoidID && id != teammate)
				{
					choices.Add(id);
				}
			}
		}
		if (choices.Count == 0)
		{
			return teammate >= 0 ? teammate : avoidID;
		}
		return choices[Random.Range(0, choices.Count)];
	}
	
	#endregion
}
