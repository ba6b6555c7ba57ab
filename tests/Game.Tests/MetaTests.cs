/*
 * Runs the game's own components inside the test engine, building each scene by hand from bare
 * GameObjects and checking results through the fields, saved prefs and events the game itself
 * uses. The scene helpers make named children, buttons that message a target, players with their
 * scripts off, a roster and the store's set of managers. Tests then click buttons, step the engine
 * and read dialogs back through ShownDialog. Saved values go through PlayerPrefsx, so some tests
 * end with Engine.Reset and a fresh component to show that a value outlives the scene. Static
 * events a test subscribes to, and the static purchase flag it sets, are undone in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Through the game's own code: the store screens' buy buttons and dialogs, the end of a
/// Hotspots game, missions fed by the court's events, the scratch-off reward screen and the
/// multiplayer packets as MultiplayerManager reads them.
/// </summary>
public class MetaTests : EngineTestBase
{
	#region Scene helpers

	/// <summary>
	/// Names matter: Click(Dialog, string) finds a dialog's buttons by the name given here.
	/// </summary>
	static GameObject Go(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// Each call makes a new child, so two calls with the same name give two siblings, and
	/// Transform.Find returns only one of them.
	/// </summary>
	static T Child<T>(Transform parent, string name) where T : Component
	{
		return Go(name, parent).AddComponent<T>();
	}

	/// <summary>A button wired as in the scene: a click sends message to target.</summary>
	static UIButton Button(Transform parent, string name, GameObject target, string message)
	{
		// The dialog template passes null for both target and message, so a click on those buttons
		// sends nothing through these fields.
		UIButton b = Child<UIButton>(parent, name);
		b.textures = new Texture2D[0];
		b.colors = new Color[2];
		b.target = target;
		b.messageName = message;
		return b;
	}

	/// <summary>A completed click, as UIButton's input loop ends one.</summary>
	static void Click(UIButton b) { b.InputUp(true); }

	/// <summary>
	/// The names must match the children the Store builds into the dialog template ("Button 1",
	/// "Cancel Button"). A wrong name makes Find return null, and the chained GetComponent throws.
	/// </summary>
	static void Click(Dialog d, string button) { Click(d.transform.Find(button).GetComponent<UIButton>()); }

	/// <summary>
	/// The first visible Dialog, or null when none shows. The not-enough-coins check uses null to
	/// prove that Cancel closed the dialog.
	/// </summary>
	static Dialog ShownDialog()
	{
		// FindObjectsOfType gives no set order, so this helper only works while at most one dialog
		// is visible.
		foreach (Dialog d in UnityEngine.Object.FindObjectsOfType(typeof(Dialog)))
			if (d.Visible) return d;
		return null;
	}

	/// <summary>A GameManager in the given mode: the field Launch fills from the title's prefs, set
	/// directly because Launch needs the whole game scene.</summary>
	static GameManager Game(GameObject go, GameType type)
	{
		GameManager gm = go.AddComponent<GameManager>();
		// GetField returns null for an unknown name, so renaming the private field makes SetValue
		// throw NullReferenceException rather than quietly leaving the mode unset.
		typeof(GameManager).GetField("gameType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gm, type);
		return gm;
	}

	/// <summary>A player standing still (its own script off), on the given team.</summary>
	static Player NewPlayer(int team)
	{
		Player p = new GameObject("Player " + team).AddComponent<Player>();
		// A disabled MonoBehaviour gets no Update calls, so the player stays where it is while
		// tests call the court directly.
		p.enabled = false;
		p.TeamNum = team;
		return p;
	}

	static CharacterManager Roster(GameObject go, Team[] teams, Dunk[] dunks)
	{
		CharacterManager cm = go.AddComponent<CharacterManager>();
		// A single player prefab whose mainRenderer is a MeshRenderer on the same object stands in
		// for every character in the roster.
		cm.playerPrefabs = new[] { Engine.Prefab("Player 1000", g => g.AddComponent<Player>().mainRenderer = g.AddComponent<MeshRenderer>()).GetComponent<Player>() };
		cm.teams = teams;
		cm.dunks = dunks;
		cm.shoes = new Shoes[0];
		cm.balls = new BallItem[0];
		return cm;
	}

	static Team NewTeam(int id, int cost, int level, int player)
	{
		Team t = new Team(id, id, "Team " + id, cost, level, false);
		// Two players per team, numbered from player, so NewTeam(1001, 500, 1, 1002) gives players
		// 1002 and 1003.
		t.players = new[] { player, player + 1 };
		return t;
	}

	/// <summary>An unlock panel's buy button (to the store screen), price and level texts.</summary>
	static void Parts(UIScreen panel, GameObject buyTarget, out UIButton buy, out CCText cost, out CCText requires)
	{
		// The buy button messages buyTarget, the store screen passed in, and not the panel it sits
		// on.
		buy = Button(panel.transform, "Unlock", buyTarget, "BuyPressed");
		cost = Child<CCText>(panel.transform, "Cost");
		requires = Child<CCText>(panel.transform, "Requires");
	}

	/// <summary>
	/// The store's part of the title scene (call inside Engine.Loading): coins and level saved as
	/// given, the managers, the two-button dialog template and both unlock panels, whose buy
	/// buttons go to screen.
	/// </summary>
	sealed class Store
	{
		public CharacterManager chars;
		public CurrencyManager coins;
		public StoreManager store;
		public UnlockScreen teamPanel;
		public UnlockDunkScreen dunkPanel;

		/// <summary>
		/// The coins and level are written before any manager is added, so the CurrencyManager
		/// reads the given balance (700 in the team test).
		/// </summary>
		public Store(int coins, int level, GameObject screen, Team[] teams, Dunk[] dunks)
		{
			PlayerPrefsx.SetInt("Coins", coins);
			PlayerPrefsx.SetInt("CurrentLevel", level);
			new GameObject("UI Camera", typeof(Camera)).tag = "UICamera";
			// One GameObject hosts every manager, and CharacterManager and StoreManager are then
			// added to it as well.
			GameObject go = new GameObject("Managers", typeof(UIManager), typeof(SessionMManager), typeof(LevelingScreen));
			this.coins = go.AddComponent<CurrencyManager>();
			chars = Roster(go, teams, dunks);
			store = go.AddComponent<StoreManager>();
			// Two separate Material instances, so Assert.Same can tell which lock a tile wears.
			store.lockMat = new Material(Shader.Find("Diffuse"));
			store.goldLockMat = new Material(Shader.Find("Diffuse"));
			// The template's child names are the ones Click(Dialog, string) looks up.
			go.AddComponent<DialogManager>().twoButtonDialog = Engine.Prefab("Dialog", d =>
			{
				Dialog dialog = d.AddComponent<Dialog>();
				dialog.titleText = Child<CCText>(d.transform, "Title");
				Button(d.transform, "Button 1", null, null);
				Button(d.transform, "Cancel Button", null, null);
			}).GetComponent<Dialog>();

			teamPanel = new GameObject("Unlock").AddComponent<UnlockScreen>();
			dunkPanel = new GameObject("Unlock Dunk").AddComponent<UnlockDunkScreen>();
			UIButton b; CCText c, r;
			// Both panels get the same parts, and both buy buttons target the same screen.
			Parts(teamPanel, screen, out b, out c, out r);
			teamPanel.unlockButton = b; teamPanel.costText = c; teamPanel.requiresText = r;
			teamPanel.costTransform = c.transform; teamPanel.requiresTransform = r.transform;
			Parts(dunkPanel, screen, out b, out c, out r);
			dunkPanel.unlockButton = b; dunkPanel.costText = c; dunkPanel.requiresText = r;
			dunkPanel.costTransform = c.transform; dunkPanel.requiresTransform = r.transform;
		}
	}

	#endregion

	#region Store

	[Fact]
	public void BuyingATeamSpendsItsCoinsAndUnlocksIt_ButNotWithTooFewCoinsOrTooLowALevel()
	{
		TeamsScreen screen;
		FloatingTeam[] tiles = new FloatingTeam[4];
		Store s;
		using (Engine.Loading())
		{
			// The screen is made first because its GameObject is the target of the buy buttons and
			// the tiles.
			screen = new GameObject("Teams").AddComponent<TeamsScreen>();
			// 1001 costs 500 from level 1, 1002 needs level 5, 1003 costs 500 like 1001
			s = new Store(700, 3, screen.gameObject, new[] { NewTeam(1000, 0, 1, 1000), NewTeam(1001, 500, 1, 1002), NewTeam(1002, 500, 5, 1004), NewTeam(1003, 500, 1, 1006) }, new Dunk[0]);
			// The assertions below pair tile i with team 1000 + i.
			for (int i = 0; i < tiles.Length; i++)
			{
				UIButton b = Button(screen.transform, "Team " + i, screen.gameObject, "ItemPressed");
				tiles[i] = b.gameObject.AddComponent<FloatingTeam>();
				tiles[i].lockTransform = Child<MeshRenderer>(b.transform, "Lock").transform;
				tiles[i].logoTransform = Child<MeshRenderer>(b.transform, "Logo").transform;
			}
		}
		// One step lets the loaded components start before the screen is shown.
		Engine.Step();
		UIButton buy = s.teamPanel.unlockButton;
		screen.Show();

		// Level 3: the level-5 team wears the gold lock and offers no buy button.
		Assert.Same(s.store.lockMat, tiles[1].lockTransform.renderer.sharedMaterial);
		Assert.Same(s.store.goldLockMat, tiles[2].lockTransform.renderer.sharedMaterial);
		Click(tiles[2].button);
		Assert.False(buy.Visible);
		Assert.Equal("Level 5", s.teamPanel.requiresText.Text);

		// Team 1001 is within reach (500 coins, level 1), so its buy button shows.
		Click(tiles[1].button);
		Assert.True(buy.Visible);
		Click(buy);
		Assert.Equal("Get Team", ShownDialog().titleText.Text);
		// Pressing Buy only opens the confirmation dialog; nothing is spent until "Button 1" is
		// clicked.
		Assert.Equal(700, s.coins.Amount);
		Click(ShownDialog(), "Button 1");
		// 700 − 500 = 200.
		Assert.Equal(200, s.coins.Amount);
		Assert.True(s.chars.TeamUnlocked(1001));
		Assert.False(tiles[1].lockTransform.renderer.enabled);
		// Buying selects the new team's first player: team 1001 holds 1002 and 1003.
		Assert.Equal(1002, s.chars.SelectedCharacterID);

		// 200 coins left: team 1003 is refused with the not-enough-coins dialog.
		Click(tiles[3].button);
		// Team 1003 costs 500, more than the 200 left.
		Click(buy);
		Assert.Equal("Not Enough Coins", ShownDialog().titleText.Text);
		Click(ShownDialog(), "Cancel Button");
		Assert.Null(ShownDialog());
		Assert.Equal(200, s.coins.Amount);
		Assert.False(s.chars.TeamUnlocked(1003));
		// Exceptions caught by the engine during the clicks would otherwise go unnoticed.
		Assert.Equal(0, Engine.Exceptions);

		// The balance is saved: the next scene's CurrencyManager starts from it.
		Engine.Reset();
		// A fresh CurrencyManager after Reset can only have got 200 from the saved prefs.
		Assert.Equal(200, new GameObject("Coins").AddComponent<CurrencyManager>().Amount);
	}

	[Fact]
	public void BuyingADunkSpendsItsCoinsAndUnlocksIt_ButNotWithTooFewCoinsOrTooLowALevel()
	{
		DunkScreen screen;
		FloatingItem[] tiles = new FloatingItem[4];
		Store s;
		PlayerPrefsx.SetInt("VersionNumber", 113);	// the one-time dunking notice was seen
		using (Engine.Loading())
		{
			screen = new GameObject("Dunks").AddComponent<DunkScreen>();
			Material m = new Material(Shader.Find("Diffuse"));
			s = new Store(400, 3, screen.gameObject, new[] { NewTeam(1000, 0, 1, 1000) }, new[] {
				new Dunk(1000, 1, "Basic", 0, 1, false, m), new Dunk(1001, 2, "Windmill", 300, 1, false, m),
				new Dunk(1002, 3, "Tomahawk", 300, 5, false, m), new Dunk(1003, 4, "Reverse", 300, 1, false, m) });
			// The dunk tiles hang under this group transform, which the screen is given.
			screen.dunkGroupTransform = Go("Group", screen.transform).transform;
			for (int i = 0; i < tiles.Length; i++)
			{
				UIButton b = Button(screen.dunkGroupTransform, "Dunk " + i, screen.gameObject, "ItemPressed");
				// Lock and Logo are created but not assigned: the lockTransform assertions below
				// depend on FloatingItem finding its own Lock child.
				Child<MeshRenderer>(b.transform, "Lock");
				Child<MeshRenderer>(b.transform, "Logo");
				tiles[i] = b.gameObject.AddComponent<FloatingItem>();
			}
			screen.dunkName = Child<CCText>(screen.transform, "Name");
			screen.fireParticlesTransform = Go("Fire", screen.transform).transform;
			screen.dunkLogoTransform = Child<MeshRenderer>(screen.transform, "Logo").transform;
		}
		Engine.Step();
		UIButton buy = s.dunkPanel.unlockButton;
		screen.Show();

		// As with teams, dunk 1002 needs level 5 against the saved level 3, so it wears the gold
		// lock.
		Assert.Same(s.store.lockMat, tiles[1].lockTransform.renderer.sharedMaterial);
		Assert.Same(s.store.goldLockMat, tiles[2].lockTransform.renderer.sharedMaterial);
		Click(tiles[2].GetComponent<UIButton>());
		Assert.False(buy.Visible);
		Assert.Equal("Level 5", s.dunkPanel.requiresText.Text);

		Click(tiles[1].GetComponent<UIButton>());
		Assert.True(buy.Visible);
		Click(buy);
		Assert.Equal("Get Dunk", ShownDialog().titleText.Text);
		Click(ShownDialog(), "Button 1");
		// 400 − 300 = 100.
		Assert.Equal(100, s.coins.Amount);
		Assert.True(s.chars.DunkUnlocked(1001));
		Assert.False(tiles[1].lockTransform.renderer.enabled);
		// Once the dunk is owned, its panel hides the buy button.
		Assert.False(buy.Visible);

		// Dunk 1003 costs 300, more than the 100 left.
		Click(tiles[3].GetComponent<UIButton>());
		Click(buy);
		Assert.Equal("Not Enough Coins", ShownDialog().titleText.Text);
		Assert.Equal(100, s.coins.Amount);
		Assert.False(s.chars.DunkUnlocked(1003));
		Assert.Equal(0, Engine.Exceptions);
	}

	#endregion

	#region Scores and missions

	[Fact]
	public void AHotspotsScoreBecomesTheLocalHighScoreUntilBeaten()
	{
		CourtManager court;
		HotspotsGameManager hotspots;
		Player me;
		using (Engine.Loading())
		{
			GameObject go = new GameObject("Game");
			Game(go, GameType.Hotspots);
			court = go.AddComponent<CourtManager>();
			hotspots = go.AddComponent<HotspotsGameManager>();
			// The main player is on team 0, and the court scores every shot for it.
			go.AddComponent<PlayerManager>().MainPlayer = me = NewPlayer(0);
			go.AddComponent<LocalHighScoreManager>();
			go.AddComponent<LeaderboardManager>();
			go.AddComponent<MissionManager>();
			DunkRunway runway = go.AddComponent<DunkRunway>();
			// Empty light arrays, so the runway has no lights to walk over.
			runway.leftLights = runway.rightLights = new Transform[0];
		}
		// One full game: a fresh court, each shot scored for the main player, the Hotspots end of
		// the given kind, then the high-score check.
		Func<EndGameType, int[], bool> play = (end, shots) =>
		{
			court.NewGame();
			foreach (int points in shots) court.Score(me, null, points, ShotType.Normal);
			hotspots.EndGame(end);
			// what GameManager asks next, to call the game won
			return LocalHighScoreManager.i.ScoreIsHighScore(court.OurScore(), "HOTSPOTS_SCORE");
		};

		// 3 + 2 + 3 = 8 is the first saved score, so it counts as high and becomes 8.
		Assert.True(play(EndGameType.FinishedHotspots, new[] { 3, 2, 3 }));
		Assert.Equal(8, LocalHighScoreManager.i.GetScore("HOTSPOTS_SCORE"));
		// 2 + 2 = 4 is below 8.
		Assert.False(play(EndGameType.OutOfBalls, new[] { 2, 2 }));
		// Quitting with 3 × 4 = 12 leaves the saved 8 alone: a quit game does not record its
		// score.
		play(EndGameType.Quit, new[] { 3, 3, 3, 3 });
		Assert.Equal(8, LocalHighScoreManager.i.GetScore("HOTSPOTS_SCORE"));
		// 3 × 3 = 9 beats 8 and replaces it.
		Assert.True(play(EndGameType.GameClockExpired, new[] { 3, 3, 3 }));
		Assert.Equal(9, LocalHighScoreManager.i.GetScore("HOTSPOTS_SCORE"));

		// The title's high-score screen reads it back in a new scene.
		Engine.Reset();
		// After Reset, only the saved prefs could give a new manager 9.
		Assert.Equal(9, new GameObject("Scores").AddComponent<LocalHighScoreManager>().GetScore("HOTSPOTS_SCORE"));
	}

	static Mission NewMission(string id, ChallengeEvent e, int target)
	{
		Mission m = new Mission();
		m.id = id; m.targetEvent = e; m.targetScore = target;
		return m;
	}

	[Fact]
	public void AMissionCompletesFromTheGamesEventsAndRaisesItsEventOnce()
	{
		CourtManager court;
		MissionManager missions;
		Player me, other;
		using (Engine.Loading())
		{
			GameObject go = new GameObject("Game");
			Game(go, GameType.Hotspots);
			court = go.AddComponent<CourtManager>();
			go.AddComponent<PlayerManager>().MainPlayer = me = NewPlayer(0);
			other = NewPlayer(1);
			missions = go.AddComponent<MissionManager>();
			// The missions run in this order: three shots, two in a row, then five points.
			missions.missions = new[] { NewMission("shots", ChallengeEvent.Shots, 3), NewMission("streak", ChallengeEvent.ShotsInARow, 2), NewMission("points", ChallengeEvent.Points, 5) };
		}
		List<string> completed = new List<string>();
		// The flag marks the last mission of a level, and the third mission is expected to carry
		// it.
		Action<Mission, bool> onCompleted = (m, lastOfLevel) => completed.Add(m.id + (lastOfLevel ? " (level done)" : ""));
		// The event is static, so the handler is removed in finally, or it would keep filling this
		// list in later tests.
		MissionManager.completedMissionEvent += onCompleted;
		try
		{
			court.GameOn = true;
			court.Score(me, null, 2, ShotType.Normal);
			// The other player's basket on team 1 does not count toward the main player's
			// missions.
			court.Score(other, null, 2, ShotType.Normal);
			court.Score(me, null, 3, ShotType.Normal);
			Assert.Empty(completed);
			// Two of the main player's shots so far, so 3 − 2 = 1 is left.
			Assert.Equal(1, missions.GetPointsLeftForCurrentMission());
			court.Score(me, null, 2, ShotType.Normal);
			court.Score(me, null, 2, ShotType.Dunk);
			// The dunk comes after the third shot, and "shots" is still completed only once.
			Assert.Equal(new[] { "shots" }, completed);
			Assert.True(missions.CompletedMission);

			// "CHALLENGE COMPLETE" and the level screen both move on; only once counts.
			missions.UpdateUI();
			// A second UpdateUI must not skip past "streak" to "points".
			missions.UpdateUI();
			Assert.Equal("streak", missions.CurrentMission.id);
			court.Score(me, null, 2, ShotType.Normal);
			// The miss breaks the streak, so the next basket starts a new count at 1.
			court.Miss(me, null, 2, ShotType.Normal);
			court.Score(me, null, 2, ShotType.Normal);
			Assert.Single(completed);
			// Two baskets in a row complete the streak.
			court.Score(me, null, 2, ShotType.Normal);
			Assert.Equal(new[] { "shots", "streak" }, completed);

			missions.UpdateUI();
			court.GameOn = false;	// after the buzzer nothing counts
			court.Score(me, null, 3, ShotType.Normal);
			court.Score(me, null, 3, ShotType.Normal);
			court.GameOn = true;
			court.Score(me, null, 3, ShotType.Normal);
			// The two 3s during the pause did not count, so after one counted 3 there are 5 − 3 =
			// 2 points left.
			Assert.Equal(2, missions.GetPointsLeftForCurrentMission());
			court.Score(me, null, 3, ShotType.Normal);
			// 3 + 3 = 6 ≥ 5 completes the last mission, and the event marks the level done.
			Assert.Equal(new[] { "shots", "streak", "points (level done)" }, completed);
		}
		finally
		{
			MissionManager.completedMissionEvent -= onCompleted;
		}
	}

	#endregion

	#region Rewards and packets

	[Fact]
	public void AScratchedOffCoinPrizeIsPaidOnce()
	{
		// Written before the CurrencyManager is added, so the balance starts at 40.
		PlayerPrefsx.SetInt("Coins", 40);
		RewardScreen screen;
		ScratchOffItem card;
		CurrencyManager coins;
		using (Engine.Loading())
		{
			new GameObject("UI Camera", typeof(Camera)).tag = "UICamera";
			GameObject go = new GameObject("Managers", typeof(UIManager));
			coins = go.AddComponent<CurrencyManager>();
			Roster(go, new[] { NewTeam(1000, 0, 1, 1000) }, new Dunk[0]);	// all owned: only coins are left to win
			screen = new GameObject("Reward").AddComponent<RewardScreen>();
			GameObject c = Go("Card", screen.transform);
			c.AddComponent<MeshRenderer>();
			c.AddComponent<AudioSource>();
			card = c.AddComponent<ScratchOffItem>();
			card.meshFilter = c.AddComponent<MeshFilter>();
			card.textures = new Texture2D[0];
			card.colors = new Color[0];
			// One card and one template, so the card can only get a coin prize.
			screen.cards = new[] { card };
			screen.rewardTemplates = new[] { Engine.Prefab("Coins Reward", g =>
			{
				ScratchReward r = g.AddComponent<ScratchReward>();
				r.type = ScratchRewardType.Coins;
				r.text = Child<CCText>(g.transform, "Amount");
			}).GetComponent<ScratchReward>() };
		}
		// The first step starts the components, and the step after Show lets the screen place its
		// prize on the card.
		Engine.Step();
		screen.Show();
		Engine.Step();

		ScratchReward prize = card.GetComponentInChildren<ScratchReward>();
		Assert.Equal(ScratchRewardType.Coins, prize.type);
		// The prize is drawn from these three amounts, so the test accepts any of them.
		Assert.Contains(prize.number, new[] { 100, 250, 1000 });
		Assert.Equal(prize.number.ToString(), prize.text.Text);
		screen.Finished(card);	// scratched off
		// A second Finished call for the same card must not pay a second time.
		screen.Finished(card);
		// For example, a 250 prize leaves 40 + 250 = 290 coins.
		Assert.Equal(40 + prize.number, coins.Amount);
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void APacketWrittenByOnePeerReadsBackTheSameOnTheOther()
	{
		MultiplayerManager mm;
		MultiplayerGameManager mgm;
		using (Engine.Loading())
		{
			GameObject go = new GameObject("Multiplayer");
			mm = go.AddComponent<MultiplayerManager>();
			mgm = go.AddComponent<MultiplayerGameManager>();
			Roster(go, new[] { NewTeam(1000, 0, 1, 1000) }, new Dunk[0]);
		}
		// Packets are only read here once connected is set.
		mm.connected = true;

		// The peer's OPPONENT_READY as WaitForMatchConnect writes it; its higher seed makes it the server.
		ByteStream ready = new ByteStream();
		// The fields follow WaitForMatchConnect's order: packet type, seed, name, then character,
		// shoes and ball.
		ready.Serialize((int)PacketType.OPPONENT_READY);
		ready.Serialize(999.5f);
		ready.Serialize("Zoë ⛹");
		ready.Serialize(1004);
		ready.Serialize(-2001);
		ready.Serialize(1016);
		// ReceivePacket is static, so it has to reach this manager and the game manager through
		// the scene.
		MultiplayerManager.ReceivePacket(ready.Bytes);
		Assert.Equal("Zoë ⛹", mm.opponentName);
		Assert.Equal(new[] { 1004, -2001, 1016 }, new[] { mgm.opponentSelectedCharacter, mgm.opponentSelectedShoes, mgm.opponentSelectedBall });
		// The peer's seed of 999.5 ranks above this side's own, so this side becomes the client.
		Assert.False(mm.isServer);
		Assert.Equal(0, Engine.Exceptions);

		// A PLAYER_UPDATE read back field by field in MultiplayerManager.PlayerUpdate's order.
		ByteStream update = new ByteStream();
		update.Serialize((int)PacketType.PLAYER_UPDATE);
		update.Serialize(12.25f);
		update.Serialize(1);
		update.Serialize(-3.5f);
		update.Serialize(new Vector3(1.5f, -2f, 40f));
		update.Serialize(new Quaternion(0.1f, 0.2f, 0.3f, 0.9f));
		update.Serialize(Vector3.forward);
		// A second stream over the written bytes, so reading starts at the first field.
		ByteStream read = new ByteStream(update.Bytes);
		int type = 0, playerNum = 0;
		float time = 0f, velocity = 0f;
		Vector3 pos = Vector3.zero, dir = Vector3.zero;
		Quaternion rot = Quaternion.identity;
		// Each Deserialize must take the same type in the same order as it was written, since the
		// fields carry nothing to tell them apart.
		read.Deserialize(ref type); read.Deserialize(ref time); read.Deserialize(ref playerNum); read.Deserialize(ref velocity);
		read.Deserialize(ref pos); read.Deserialize(ref rot); read.Deserialize(ref dir);
		Assert.Equal(PacketType.PLAYER_UPDATE, (PacketType)type);
		Assert.Equal(new object[] { 12.25f, 1, -3.5f, new Vector3(1.5f, -2f, 40f), new Quaternion(0.1f, 0.2f, 0.3f, 0.9f), Vector3.forward },
			new object[] { time, playerNum, velocity, pos, rot, dir });
	}

	#endregion

	[Fact]
	public void APackBoughtWithMoneyIsGrantedOnlyWhenBillingSaysItWasPaid()
	{
		GameObject go = new GameObject("Managers");
		// Adding components to an inactive object delays their Awake until SetActive(true), after
		// the pack list and product name have been set.
		go.SetActive(false);
		PackManager packs = go.AddComponent<PackManager>();
		packs.packs = new Pack[] { new Pack { productIdentifier = "Double_Coins" } };
		go.AddComponent<CurrencyManager>().doubleCoinsPack = "Double_Coins";
		go.SetActive(true);
		// A tenth of a second lets the managers start before the first purchase.
		Engine.Run(0.1f);

		PackManager.i.PurchasePack("Double_Coins", 1);
		Engine.Run(0.1f);
		// Billing does not report the purchase as paid by default, so nothing is granted.
		Assert.Equal(0, packs.packs[0].Count);
		Assert.False(CurrencyManager.i.DoubleCoins);

		// The flag is static and is reset in finally, so later tests keep the default.
		GoogleIAB.testPurchasesSucceed = true;
		try
		{
			PackManager.i.PurchasePack("Double_Coins", 1);
			Engine.Run(0.1f);
		}
		finally { GoogleIAB.testPurchasesSucceed = false; }
		Assert.Equal(1, packs.packs[0].Count);
		Assert.True(CurrencyManager.i.DoubleCoins);
	}

	#region Saved arrays, challenges, scores and effects

	[Fact]
	public void EachVisibleShoeIsListedOnce()
	{
		CharacterManager cm;
		// The roster comes from the game's own character data rather than the Roster helper.
		using (Engine.Loading()) cm = GameHost.CharacterData.AddCharacterManager();
		// Unlocking a team can make more shoes visible, which is where a duplicate would appear.
		cm.UnlockTeam(1001);
		List<Shoes> visible = cm.VisibleShoes();
		Assert.Equal(cm.shoes.Length, visible.Count);
		// A set of the list has the same size only when no shoe appears twice.
		Assert.Equal(visible.Count, new HashSet<Shoes>(visible).Count);
	}

	[Fact]
	public void ADailyChallengeGameStartsWithoutAChallengeAndRowsKeepTheirEvent()
	{
		CourtManager court;
		DailyChallengeManager daily;
		using (Engine.Loading())
		{
			GameObject go = new GameObject("Game");
			Game(go, GameType.Challenge);
			court = go.AddComponent<CourtManager>();
			daily = go.AddComponent<DailyChallengeManager>();
		}
		court.GameClockActive = true;
		// A new challenge game stops the game clock, since no challenge has been picked yet.
		daily.NewGame();
		Assert.False(court.GameClockActive);

		// A header row, then two rows: the first names its event as Dunks, the second gives the
		// number 1, which the next check expects to read as Points.
		daily.SetDatabase("ID,Description,Event,Metadata,Score,Time\nDC_1,Make 5 dunks,Dunks,,5,60\nDC_2,Score 50,1,,50,0\n");
		Assert.Equal(ChallengeEvent.Dunks, daily.challenges[0].targetEvent);
		Assert.Equal(ChallengeEvent.Points, daily.challenges[1].targetEvent);
	}

	[Fact]
	public void ADesaturateEffectWithoutItsShaderCopiesTheImagePlain()
	{
		DesaturateEffect fx = new GameObject("Camera", typeof(Camera)).AddComponent<DesaturateEffect>();
		// OnRenderImage is private, so it is called through reflection. An exception inside it
		// arrives as a TargetInvocationException and fails the test.
		MethodInfo render = typeof(DesaturateEffect).GetMethod("OnRenderImage", BindingFlags.NonPublic | BindingFlags.Instance);
		// Null source and destination, with no shader set.
		render.Invoke(fx, new object[] { null, null });
		// The same call again with a shader looked up by name.
		fx.desaturateShader = Shader.Find("Hidden/Desaturate");
		render.Invoke(fx, new object[] { null, null });
	}

	[Fact]
	public void PauseTimeStillAdvancesAtTimeScaleZero()
	{
		// A timeScale of 0 is what pausing sets.
		Time.timeScale = 0f;
		Engine.Step();
		// Checked to four decimals, one frame of real time per step.
		Assert.Equal(Engine.FrameLength, Utilityx.DeltaTime(), 4);
	}

	static GPGScore NewScore(string board, string player, long value)
	{
		return new GPGScore { leaderboardId = board, playerId = player, displayName = player, value = value };
	}

	[Fact]
	public void PlayServicesScoresUpdateForAnEmptyBoardAndKeepAFriendsNewestScore()
	{
		PlayServicesHighScoreManager scores = new GameObject("Scores").AddComponent<PlayServicesHighScoreManager>();
		// Scores can be requested only after sign-in.
		PlayGameServices.authenticate();
		int updates = 0;
		Action counted = () => updates++;
		PlayServicesHighScoreManager.scoresUpdated += counted;
		try
		{
			// A board with no scores must still raise scoresUpdated, once.
			scores.UpdateScores(new[] { "EMPTY_BOARD" });
			Engine.Run(0.1f);
			Assert.Equal(1, updates);

			// the plug-in's replies to two requests, after the friend beat their score
			MethodInfo reply = typeof(GPGManager).GetMethod("RaiseLoadScoresSucceeded", BindingFlags.NonPublic | BindingFlags.Static);
			// The second reply for the same friend on the same board replaces the first rather
			// than adding a row.
			reply.Invoke(null, new object[] { new List<GPGScore> { NewScore("BOARD", "friend", 10) } });
			reply.Invoke(null, new object[] { new List<GPGScore> { NewScore("BOARD", "friend", 30) } });
			// −1 is passed as AllScorers' second argument.
			List<GPGScore> board = scores.AllScorers("BOARD", -1);
			Assert.Single(board);
			Assert.Equal(30, board[0].value);
		}
		finally { PlayServicesHighScoreManager.scoresUpdated -= counted; }
	}

	[Fact]
	public void ADecalsSecondTriangleMapsItsCornersToTheTexturesCorners()
	{
		GameObject go = new GameObject("Decals");
		Decals decals = go.AddComponent<Decals>();
		decals.meshFilter = go.AddComponent<MeshFilter>();
		// One decal at the origin facing up, size 1: two triangles, six vertices.
		decals.Add(Vector3.zero, Vector3.up, 1f);
		// vertices 3, 4, 5 are corners 2, 3, 0
		Vector2[] uv = decals.meshFilter.sharedMesh.uv;
		// (0,0), (1,0), (1,1): the texture's corners in the order vertices 3 to 5 use them.
		Assert.Equal(new[] { 0f, 0f, 1f, 0f, 1f, 1f }, new[] { uv[3].x, uv[3].y, uv[4].x, uv[4].y, uv[5].x, uv[5].y });
	}

	#endregion
}
