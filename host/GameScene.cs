// The start: the game part of "Hangar" and "Streets": GameManager, mode managers, racks, HUD, pause, end-game and the other in-game screens.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameHost
{
	/// <summary>What a game needs: in "Hangar" GameManager's object starts inactive (the title turns it on); in "Streets" it launches itself.</summary>
	public static class GameScene
	{
		/// <summary>
		/// GameManager's object is made first so that later buttons can send their messages to it.
		/// Hud and Screens run last, after the managers and racks exist.
		/// </summary>
		public static void Build(bool tutorialScene)
		{
			GameObject gmGo = Kit.Path("GameManager");
			GameManager gm = gmGo.AddComponent<GameManager>();
			gm.autoLaunch = tutorialScene;
			gm.vsScreenPrefab = Prefabs.VSScreen();
			gm.titleManager = tutorialScene ? null : Kit.Path("TitleManager");
			// Fields are set before the object is deactivated, so they are in place when something
			// turns it on.
			if (!tutorialScene) gmGo.SetActive(false);

			GameObject cam = Kit.Path("Main Camera");
			GameCamera gc = cam.AddComponent<GameCamera>();
			gc.acceleratedTilt = cam.AddComponent<CameraAcceleratedTilt>();
			// As a child of the main camera, the blur camera object moves with it.
			gc.blurCamera = Kit.Go("Blur Camera", cam.transform);

			HotspotsGameManager hgm = Kit.Add<HotspotsGameManager>("HotspotsGameManager");
			Hotspot hotspot = Prefabs.Hotspot("Hotspot");
			// One hotspot prefab is shared by the Hotspots, Shootout and Around The World
			// managers.
			hgm.hotspotPrefabs = new[] { hotspot };
			hgm.powerupHotspot = Prefabs.Hotspot("Powerup Hotspot");
			hgm.obstaclePrefabs = new[] { Prefabs.Cone() };
			// This reads the coin prefab from the CourtManager already built at that path, so the
			// court must be built before this scene part.
			hgm.coinPrefab = Kit.Path("CourtManager").GetComponent<CourtManager>().coinPrefab;
			Kit.Add<ShootoutGameManager>("ShootoutGameManager").hotspotPrefabs = new[] { hotspot };
			// A scored or dying hotspot unregisters from all three hotspot managers before it goes.
			Kit.Add<AroundTheWorldGameManager>("AroundTheWorldGameManager").hotspotPrefabs = new[] { hotspot };
			Kit.Add<ReplayManager>("ReplayManager");

			BallRacks racks = Kit.Add<BallRacks>("BallRacks");
			racks.titleRack = Rack(racks.transform, "Title Rack", new Vector3(35f, 0f, -12f));
			racks.hotspotRack = Rack(racks.transform, "Hotspot Rack", new Vector3(26f, 0f, -11f));
			racks.tutorialRack = Rack(racks.transform, "Tutorial Rack", new Vector3(25f, 0f, -15f));
			// Practice racks stand mirrored at x = ±20, z = -20.
			racks.practiceRacks = new List<BallRack> { Rack(racks.transform, "Practice Rack 1", new Vector3(20f, 0f, -20f)), Rack(racks.transform, "Practice Rack 2", new Vector3(-20f, 0f, -20f)) };
			racks.aroundTheWorldRacks = new List<BallRack>();
			// ShootoutGameManager's six shooting spots, where the court's "Around The World Hotspots/1..6" stand.
			for (int i = 0; i < 6; i++) racks.aroundTheWorldRacks.Add(Rack(racks.transform, "Around The World Rack " + (i + 1), new Vector3(25f + 6f * (i - 3), 0f, 4f * i)));
			// GameManager's practice toggles (no caller in the scripts): 3D buttons over the practice racks, shown by
			// AutoShowButton when the racks first come on for a practice game.
			PracticeButton(racks.practiceRacks[0].transform, "Add Teammate", gmGo, "AddPracticeBot");
			// Both toggles send their message names to GameManager's object, not to the rack.
			PracticeButton(racks.practiceRacks[1].transform, "Add Opponent", gmGo, "AddPracticeBotEnemy");

			PostGameScreen post = Kit.Screen<PostGameScreen>("Post Game");
			post.endGameViewTransform = Kit.Go("End Game View").transform;
			// The end-game view stands high and behind the court, turned toward the point (0, 4,
			// 0).
			post.endGameViewTransform.position = new Vector3(0f, 12f, -35f);
			post.endGameViewTransform.LookAt(new Vector3(0f, 4f, 0f));

			Hud(gmGo);
			Screens(gmGo);
		}

		static void PracticeButton(Transform rack, string name, GameObject gm, string message)
		{
			// The layer and position are set after the button is made, overriding whatever layer
			// and spot it got there. It ends 8 units above its rack.
			AutoShowButton b = Scenes.Labelled<AutoShowButton>(rack, name, gm, message);
			Kit.SetLayer(b.transform, Kit.Menu3DLayer);
			b.transform.position = rack.position + new Vector3(0f, 8f, 0f);
			// A 3 x 3 collider makes the floating button easy to hit, unlike Kit's 0.5 button box.
			b.GetComponent<BoxCollider>().size = new Vector3(3f, 3f, 0.5f);
		}

		static BallRack Rack(Transform parent, string name, Vector3 position)
		{
			Transform t = Kit.Child(parent, name);
			t.position = position;
			// A player reaches the rack's balls through its trigger.
			t.gameObject.layer = Kit.IgnoreRaycastLayer;
			// The 6 x 6 x 4 trigger is raised by half its height, so its bottom sits at the rack's
			// base.
			Kit.Box(t.gameObject, new Vector3(6f, 6f, 4f), true).center = new Vector3(0f, 3f, 0f);
			BallRack r = t.gameObject.AddComponent<BallRack>();
			// An empty spot list plus a default of five balls is the rack's starting setup.
			r.ballSpots = new Transform[0];
			r.defaultBallCount = 5;
			return r;
		}

		/// <summary>The HUD (controller layer, seen by the ControllerCamera): controller, joystick, header widgets, pause button.</summary>
		static void Hud(GameObject gm)
		{
			Transform hud = Kit.Path("HUD").transform;
			Kit.SetLayer(hud, Kit.ControllerLayer);
			// The HUD is moved onto the controller origin (0, 2000, 0), where the controller
			// camera looks, so its children can be positioned from that point.
			hud.position = Kit.ControllerOrigin;

			Controller c = Kit.Add<Controller>("HUD/Controller");
			Joystick js = Kit.Add<Joystick>("HUD/Controller/Joystick");
			js.stick = Kit.Child(js.transform, "Stick", Vector3.zero, true);
			js.stick.position = Kit.ControllerOrigin + new Vector3(-6f, -3f, 0f);
			Kit.Box(js.stick.gameObject, new Vector3(1.5f, 1.5f, 1f));
			js.background = Kit.Child(js.transform, "Background", Vector3.zero, true);
			// The background shares the stick's x and y and sits 0.2 further along z.
			js.background.position = js.stick.position + new Vector3(0f, 0f, 0.2f);
			c.joystick = js;
			// The left button sends only a press message; its release event keeps a null target.
			// The right button sends one message on press and another on release.
			c.leftButton = ControlButton(c, "Left Button", new Vector3(4.5f, -3f, 0f), "OnPlayerPass", null);
			c.rightButton = ControlButton(c, "Right Button", new Vector3(7f, -3f, 0f), "OnPlayerShootJump", "OnPlayerShootRelease");

			Transform header = Kit.Path("HUD/Header").transform;
			header.position = Kit.ControllerOrigin + new Vector3(0f, 4f, 0f);
			header.gameObject.AddComponent<HeaderUI>();
			// Kit.Path caches each path, so the second lookup returns the object Kit.Add just used
			// and the text becomes its child.
			Kit.Add<ScoreUI>("HUD/Header/Score").textMesh = Kit.Text(Kit.Path("HUD/Header/Score").transform, "Score Text");
			Kit.Add<ClockUI>("HUD/Header/Clock").textMesh = Kit.Text(Kit.Path("HUD/Header/Clock").transform, "Clock Text");
			Kit.Add<BallsLeftUI>("HUD/Header/Balls Left").textMesh = Kit.Text(Kit.Path("HUD/Header/Balls Left").transform, "Balls Text");
			Kit.Add<ChainUI>("HUD/Header/Chain").textMesh = Kit.Text(Kit.Path("HUD/Header/Chain").transform, "Chain Text");
			POWManager pow = Kit.Add<POWManager>("HUD/Header/POW");
			pow.text = Kit.Text(pow.transform, "POW Text");
			pow.textRenderer = pow.text.GetComponent<Renderer>();
			Kit.Add<PowerupUI>("HUD/Header/Powerup");
			GameObject dunkBar = Kit.Path("HUD/Header/Dunk Bar");
			// The AudioSource and DunkBarUI end up on the same Dunk Bar object.
			Kit.Add<AudioSource>("HUD/Header/Dunk Bar");
			dunkBar.AddComponent<DunkBarUI>();
			PauseButton pause = Kit.Button<PauseButton>(header, "Pause Button", null, "Pause");
			// The pause button sends "Pause" to its own object.
			pause.target = pause.gameObject;
			// This places the button at the top right of the controller view, overriding the grid
			// spot Kit.Button gave it.
			pause.transform.position = Kit.ControllerOrigin + new Vector3(8f, 4.4f, 0f);
			Kit.Text(pause.transform, "Label", "Pause");

			FlyingTextManager ftm = Kit.Add<FlyingTextManager>("FlyingTextManager");
			ftm.spawnPool = Kit.Add<SpawnPool>("FlyingTextManager/Pool");
			ftm.flyingTextPrefab = FlyingTextPrefab("Flying Text");
			ftm.flyingTextMissPrefab = FlyingTextPrefab("Flying Text Miss");
			ftm.flyingTextCoinPrefab = FlyingTextPrefab("Flying Text Coin");
			ftm.flyingTextDunkPrefab = FlyingTextPrefab("Flying Text Dunk");

			FloatingDunkBar fdb = Kit.Add<FloatingDunkBar>("Floating Dunk Bar");
			fdb.barTransform = Kit.Child(fdb.transform, "Bar", Vector3.zero, true);
			// The bar sweeps along x from Bottom to Top; a stop within 1 unit of the target (the middle) scores.
			fdb.bottomTransform = Kit.Child(fdb.transform, "Bottom", new Vector3(-4f, 0f, 0f), true);
			fdb.topTransform = Kit.Child(fdb.transform, "Top", new Vector3(4f, 0f, 0f), true);
			fdb.targetBarTransform = Kit.Child(fdb.transform, "Target Bar", Vector3.zero, true);
			// Two blank stop clips are made.
			fdb.stopClips = Kit.Clips("Dunk Bar Stop", 2);
			Kit.Add<FloatingDunkName>("Floating Dunk Name").text = Kit.Text(Kit.Path("Floating Dunk Name").transform, "Dunk Name");
			FloatingPlayerName fpn = Kit.Add<FloatingPlayerName>("Floating Player Name");
			fpn.textLine1 = Kit.Text(fpn.transform, "Line 1");
			fpn.textLine2 = Kit.Text(fpn.transform, "Line 2");
			Kit.Add<ConnectingUI>("Connecting").mainText = Kit.Text(Kit.Path("Connecting").transform, "Connecting Text", "Connecting...");
			Kit.Add<DunkEmitters>("DunkEmitters").systems = new[] { Kit.Add<ParticleSystem>("DunkEmitters/Left"), Kit.Add<ParticleSystem>("DunkEmitters/Right") };
		}

		static UIControllerButton ControlButton(Controller c, string name, Vector3 offset, string down, string up)
		{
			GameObject go = Kit.Go(name, c.transform);
			go.transform.position = Kit.ControllerOrigin + offset;
			Kit.Renderer(go);
			Kit.Box(go, new Vector3(1.8f, 1.8f, 1f));
			UIControllerButton b = go.AddComponent<UIControllerButton>();
			// A null message becomes an empty string with a null target. A press tints the button
			// grey and a release tints it white.
			b.downEvent = new UIEventTarget { target = down == null ? null : c.gameObject, message = down ?? "", color = Color.grey };
			b.upEvent = new UIEventTarget { target = up == null ? null : c.gameObject, message = up ?? "", color = Color.white };
			return b;
		}

		/// <summary>
		/// The component is captured from the build callback, so the returned value depends on that
		/// callback having run inside Kit.Prefab. Fill then runs on the prefab after the callback,
		/// so the two texts set here are kept.
		/// </summary>
		static FlyingText FlyingTextPrefab(string name)
		{
			FlyingText ft = null;
			Kit.Prefab(name, go =>
			{
				ft = go.AddComponent<FlyingText>();
				go.AddComponent<AudioSource>();
				ft.text = Kit.Text(go.transform, "Text");
				ft.text2 = Kit.Text(go.transform, "Text 2");
			});
			return ft;
		}

		/// <summary>Pause, end-game, stats, missions, leveling, tutorial dialog, countdown and the other screens a game shows.</summary>
		static void Screens(GameObject gm)
		{
			// The pause buttons send their messages to GameManager's object, while the end-game
			// buttons below target the EndGameScreen's own object.
			PauseScreen pause = Kit.Screen<PauseScreen>("Pause");
			Kit.Text(pause.transform, "Title", "Paused");
			Transform pb = Kit.Child(pause.transform, "Buttons");
			Scenes.Labelled(pb, "Resume", gm, "ResumeButtonPressed");
			UIButton retry = Scenes.Labelled(pb, "Retry", gm, "RetryButtonPressed");
			Kit.Child(retry.transform, "Image", Vector3.zero, true);
			Scenes.Labelled(pb, "Replay", gm, "ReplayButtonPressed");
			Scenes.Labelled(pb, "Stats", gm, "StatsButtonPressed");
			Scenes.Labelled(pb, "Quit", gm, "QuitButtonPressed");

			// End Game is built with Kit.Add rather than Kit.Screen, so its layer is set here by
			// hand.
			EndGameScreen end = Kit.Add<EndGameScreen>("End Game");
			Kit.SetLayer(end.transform, Kit.UILayer);
			end.backgroundTransform = Kit.Child(end.transform, "Background", Vector3.zero, true);
			end.headerTransform = Kit.Child(end.backgroundTransform, "Header", Vector3.zero, true);
			end.headerText = Kit.Text(end.headerTransform, "Header Text");
			// Kit.Screen re-layers the root "End Game" each time, which keeps the sub-pages on the
			// UI layer.
			end.arcadeScreen = Kit.Screen<UIScreen>("End Game/Arcade");
			end.arcadeTransform = end.arcadeScreen.transform;
			Scored(end.arcadeTransform, "Score/Left Score", "Score/Right Score", "Coins Earned/Item");
			end.leftTeamIcon = Kit.Renderer(Kit.Child(end.arcadeTransform, "Left Team Icon").gameObject);
			end.rightTeamIcon = Kit.Renderer(Kit.Child(end.arcadeTransform, "Right Team Icon").gameObject);
			EndButtons(end, end.arcadeTransform, true);
			end.challengesScreen = Kit.Screen<UIScreen>("End Game/Hotspots");
			end.challengesTransform = end.challengesScreen.transform;
			Scored(end.challengesTransform, "Score/Score Text", "Coins Earned/Item");
			EndButtons(end, end.challengesTransform, false);
			end.hotspotsMultiplayerScreen = Kit.Screen<UIScreen>("End Game/Multiplayer");
			end.hotspotsOnlineTransform = end.hotspotsMultiplayerScreen.transform;
			// The name and score leaves share "Header/Left Score" and "Header/Right Score", which
			// Scored builds only once.
			Scored(end.hotspotsOnlineTransform, "Header/Left Score/Score Text", "Header/Right Score/Score Text", "Header/Left Score/Name", "Header/Right Score/Name");
			// Rematch sends the same message as Replay.
			end.rematchButton = Scenes.Labelled(end.hotspotsOnlineTransform, "Rematch", end.gameObject, "ReplayButtonPressed");
			end.watchReplayButton = Scenes.Labelled(end.hotspotsOnlineTransform, "Watch Replay", end.gameObject, "WatchReplayPressed");
			// This takes the first CCText on the rematch button or under it, which is the label
			// that lets its text be changed.
			end.rematchButtonText = end.rematchButton.GetComponentInChildren<CCText>();
			Scenes.Labelled(end.hotspotsOnlineTransform, "Quit", end.gameObject, "QuitButtonPressed");

			Scoreboard sb = Kit.Screen<Scoreboard>("Scoreboard");
			sb.highScoreTransform = Kit.Child(sb.transform, "High Score");
			Kit.Text(sb.highScoreTransform, "Score");
			Kit.Text(sb.highScoreTransform, "Header", "High Score");

			CoinUI coins = Kit.Screen<CoinUI>("Coins");
			coins.textMesh = Kit.Text(coins.transform, "Coins Text");
			coins.levelNum = Kit.Text(coins.transform, "Level Text");
			Scenes.Labelled(coins.transform, "Coin Button", coins.gameObject, "ButtonPressed");
			StatsScreen stats = Kit.Screen<StatsScreen>("Menus/Stats");
			Kit.Text(stats.transform, "Title", "Stats");
			stats.resetButton = Scenes.Labelled(stats.transform, "Reset", stats.gameObject, "ResetPressed");
			stats.subheaderArrows = new[] { Scenes.Labelled(stats.transform, "Previous", stats.gameObject, "PreviousTypePressed"), Scenes.Labelled(stats.transform, "Next", stats.gameObject, "NextTypePressed") };
			Scenes.Labelled(stats.transform, "Done", stats.gameObject, "DonePressed");

			MissionsScreen missions = Kit.Screen<MissionsScreen>("Menus/Missions");
			// The assignment both sets the field and keeps a local for the children below.
			Transform full = missions.fullTransform = Kit.Child(missions.transform, "Full");
			missions.compactTransform = Kit.Child(missions.transform, "Compact");
			missions.levelText = Kit.Text(full, "Level");
			missions.headerText = Kit.Text(full, "Header");
			// Entry 0 is the full view's mission text and entry 1 is the compact view's.
			missions.descriptionText = new[] { Kit.Text(full, "Mission"), Kit.Text(missions.compactTransform, "Mission") };
			missions.levelIcons = new[] { Kit.Renderer(Kit.Child(full, "Icon 1").gameObject), Kit.Renderer(Kit.Child(full, "Icon 2").gameObject), Kit.Renderer(Kit.Child(full, "Icon 3").gameObject) };
			missions.levelIconTex = Kit.Textures(3);
			missions.continueButton = Scenes.Labelled(full, "Continue", missions.gameObject, "DonePressed");

			MissionLevelCompletedUI mlc = Kit.Screen<MissionLevelCompletedUI>("Mission Level Completed");
			Kit.Text(mlc.transform, "Title", "Level Completed");
			Scenes.Labelled(mlc.transform, "Done", mlc.gameObject, "DonePressed");

			// Kit.Add reuses the "Leveling" object, so the AudioSource and LevelingScreen share
			// it.
			Kit.Add<AudioSource>("Leveling");
			LevelingScreen lv = Kit.Add<LevelingScreen>("Leveling");
			Kit.SetLayer(lv.transform, Kit.UILayer);
			lv.headerText = Kit.Text(lv.transform, "Header");
			lv.levelText = Kit.Text(lv.transform, "Level");
			lv.progressBarTransform = Kit.Child(lv.transform, "Progress Bar", Vector3.zero, true);
			lv.continueButton = Scenes.Labelled(lv.transform, "Continue", lv.gameObject, "ContinuePressed");

			Tutorial tut = Kit.Screen<Tutorial>("Tutorial");
			tut.dialogTransform = Kit.Child(tut.transform, "Dialog", Vector3.zero, true);
			tut.bodyText = Kit.Text(tut.dialogTransform, "Body");
			Scenes.Labelled(tut.dialogTransform, "Continue", tut.gameObject, "ContinuePressed");

			CountdownUI cd = Kit.Screen<CountdownUI>("Countdown");
			cd.text = Kit.Text(cd.transform, "Countdown Text");
			cd.particles = Kit.Add<ParticleSystem>("Countdown/Particles");

			StartGameUI sg = Kit.Screen<StartGameUI>("Start Game");
			sg.textMesh = Kit.Text(sg.transform, "Start Text");

			UIScreen vsUi = Kit.Screen<UIScreen>("VS UI");
			Kit.Text(Kit.Child(vsUi.transform, "Left"), "Name");
			Kit.Text(Kit.Child(vsUi.transform, "Right"), "Name");
		}

		/// <summary>
		/// Each '/' path is walked from parent: an existing child found by Find is reused and a
		/// missing one is made. "Score/Left Score" and "Score/Right Score" therefore share one
		/// Score object, and each leaf gets a renderer and a CCText.
		/// </summary>
		static void Scored(Transform parent, params string[] paths)
		{
			foreach (string path in paths)
			{
				Transform t = parent;
				foreach (string part in path.Split('/'))
				{
					Transform next = t.Find(part);
					t = next != null ? next : Kit.Child(t, part);
				}
				Kit.Renderer(t.gameObject);
				t.gameObject.AddComponent<CCText>();
			}
		}

		/// <summary>
		/// Every page gets Retry, Replay, Stats and Quit, all sent to the EndGameScreen's object.
		/// Only the arcade page adds New Opponent; the Hotspots page does not.
		/// </summary>
		static void EndButtons(EndGameScreen end, Transform page, bool arcade)
		{
			GameObject e = end.gameObject;
			Scenes.Labelled(page, "Retry", e, "RetryButtonPressed");
			Scenes.Labelled(page, "Replay", e, "ReplayButtonPressed");
			Scenes.Labelled(page, "Stats", e, "StatsButtonPressed");
			Scenes.Labelled(page, "Quit", e, "QuitButtonPressed");
			if (arcade) Scenes.Labelled(page, "New Opponent", e, "NewOpponentButtonPressed");
		}
	}
}
