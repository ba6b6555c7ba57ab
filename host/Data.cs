// The start: the game's content as the inspector held it (teams, players, shoes, balls, dunks, missions), with blank art.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameHost
{
	/// <summary>Teams of two, their players and shoes (shoe id = player id), balls and dunks.</summary>
	public static class CharacterData
	{
		/// <summary>
		/// The three team arrays run in parallel by team index, so TeamNames, TeamLevels and
		/// TeamCosts must keep the same length (12 now). AddCharacterManager walks TeamNames and
		/// reads the other two at that index, so a shorter array throws.
		/// </summary>
		public static readonly string[] TeamNames = { "Hangar Hoopers", "Street Kings", "Sky Walkers", "Iron Rims", "Night Owls", "Desert Storm", "Ice Breakers", "Harbor Sharks", "Mountain Goats", "River Rats", "Thunder Bolts", "Golden Dunks" };
		public static readonly int[] TeamLevels = { 0, 0, 2, 3, 4, 5, 6, 7, 8, 10, 12, 15 };
		public static readonly int[] TeamCosts = { 0, 500, 800, 1000, 1200, 1500, 2000, 2500, 3000, 3500, 4000, 6000 };
		public static readonly int[] BallIDs = { 1000, 1001, 1002 };
		public static readonly string[] DunkNames = { "Tomahawk", "Windmill", "Reverse", "Between The Legs" };
		public static readonly int[] TutorialShoes = { 2000, 2001, 2002 };

		/// <summary>
		/// Each team owns two consecutive ids: team 3, slot 1 gives 1000 + 6 + 1 = 1007. A slot
		/// above 1 would collide with the next team's first player.
		/// </summary>
		public static int PlayerID(int team, int slot) { return 1000 + team * 2 + slot; }

		/// <summary>The CharacterManager with its data, the player prefabs and the shoes textures as Resources ("Shoes/&lt;id&gt;").</summary>
		public static CharacterManager AddCharacterManager()
		{
			CharacterManager cm = Kit.Add<CharacterManager>("CharacterManager");
			List<Team> teams = new List<Team>();
			List<Player> players = new List<Player>();
			List<Shoes> shoes = new List<Shoes>();
			for (int t = 0; t < TeamNames.Length; t++)
			{
				// Team ids run 1000 to 1011 and the second value runs 1 to 12. The last flag is
				// true only for the final team, Golden Dunks.
				Team team = new Team(1000 + t, t + 1, TeamNames[t], TeamCosts[t], TeamLevels[t], t == TeamNames.Length - 1);
				team.players = new[] { PlayerID(t, 0), PlayerID(t, 1) };
				team.flagMat = Kit.Material();
				team.logoTex = Kit.Texture();
				// Each channel wraps with % 1f to stay below 1. Team 0 gives (0.2, 0.5, 0.3); team
				// 2 gives (0.94, 1.72 → 0.72, 1.96 → 0.96).
				team.color = new Color((0.2f + t * 0.37f) % 1f, (0.5f + t * 0.61f) % 1f, (0.3f + t * 0.83f) % 1f, 1f);
				teams.Add(team);
				for (int s = 0; s < 2; s++)
				{
					int id = PlayerID(t, s);
					// The name is the team's first word plus the slot number, e.g. "Street 2". The
					// float rises 0.05 per team, from 0.4 for team 0 to 0.95 for team 11.
					players.Add(Prefabs.Player(id, TeamNames[t].Split(' ')[0] + " " + (s + 1), 0.4f + 0.05f * t));
					// Shoe id equals player id, and the second value is id - 999 (player 1000 →
					// 1). Price is 200 + 50 per team, and slot 1 gets 0.05 in the first stat where
					// slot 0 gets 0.
					shoes.Add(new Shoes(id, id - 999, TeamNames[t] + " Shoes " + (s + 1), 200 + 50 * t, TeamLevels[t], false, 0.05f * s, 0.05f, 0.05f));
				}
			}
			// Tutorial shoe ids start at 2000, above the highest player id (1023), so they cannot
			// clash with a player's shoes.
			for (int i = 0; i < TutorialShoes.Length; i++)
				shoes.Add(new Shoes(TutorialShoes[i], 100 + i, "Tutorial Shoes " + (i + 1), 300, 0, false, 0.1f, 0.1f, 0.1f));
			cm.teams = teams.ToArray();
			cm.playerPrefabs = players.ToArray();
			cm.shoes = shoes.ToArray();
			// Balls 1000, 1001 and 1002 get second values 1, 2 and 3. Only ball 1000 is free (the
			// others cost 400), and both stats are 0, 0.05 and 0.1 in turn.
			cm.balls = Array.ConvertAll(BallIDs, id => new BallItem(id, id - 999, "Ball " + (id - 999), id == 1000 ? 0 : 400, 0, false, 0.05f * (id - 1000), 0.05f * (id - 1000)));
			Dunk[] dunks = new Dunk[DunkNames.Length];
			// The first dunk is free and dunk i costs 300 * i (300, 600, 900); the level value is
			// i * 2 (0, 2, 4, 6).
			for (int i = 0; i < dunks.Length; i++) dunks[i] = new Dunk(1000 + i, i + 1, DunkNames[i], i == 0 ? 0 : 300 * i, i * 2, false, Kit.Material());
			cm.dunks = dunks;
			cm.dunkPowerIncreaseCurve = AnimationCurve.Linear(0f, 0.5f, 1f, 1.5f);
			cm.levelingDifficultyCurve = AnimationCurve.Linear(0f, 1f, 1f, 3f);
			// This runs after the tutorial shoes are added, so every shoe, tutorial ones included,
			// gets a "Shoes/<id>" texture.
			foreach (Shoes s in shoes) Engine.RegisterResource("Shoes/" + s.id, Kit.Texture());
			return cm;
		}
	}

	/// <summary>Missions, three to a level.</summary>
	public static class MissionData
	{
		public static void Fill(MissionManager mm)
		{
			List<Mission> list = new List<Mission>();
			// Missions count in single-player Hotspots, where no shot is a three-pointer, so none asks for them.
			ChallengeEvent[] events = { ChallengeEvent.Points, ChallengeEvent.Shots, ChallengeEvent.ShotsInARow, ChallengeEvent.Dunks, ChallengeEvent.Points, ChallengeEvent.FullDunkPower };
			// Four levels of three make 12 missions. The six-entry event list wraps, so levels 2
			// and 3 repeat the events of levels 0 and 1.
			for (int level = 0; level < 4; level++)
				for (int i = 0; i < 3; i++)
				{
					Mission m = new Mission();
					ChallengeEvent e = events[(level * 3 + i) % events.Length];
					// Mission ids are 1-based: level 0, i 0 gives MISSION_1 and level 3, i 2 gives
					// MISSION_12.
					m.id = "MISSION_" + (level * 3 + i + 1);
					m.targetEvent = e;
					// Points targets scale 50 per level: mission 5 (level 1, events[4] = Points)
					// needs 100. Every other event needs 2 + level: mission 4 (level 1, Dunks)
					// needs 3.
					m.targetScore = e == ChallengeEvent.Points ? 50 * (level + 1) : 2 + level;
					// The event's enum name goes into the text, e.g. "Get 3 Dunks" or "Get 4
					// ShotsInARow".
					m.description = "Get " + m.targetScore + " " + e;
					list.Add(m);
				}
			mm.missions = list.ToArray();
		}
	}
}
