// The start: the scene builders ("Intro", "Hangar", "Streets") that the engine stand-in runs on a level load.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// Builds the game's scenes in code. <see cref="Register"/> hands the builders to the engine; a test calls
	/// <see cref="Start"/> (reset, register, load "Intro", "Hangar" or "Streets") and then steps the loop with
	/// Engine.Run / Engine.Step, or plays lines through <see cref="Commands.Run"/>.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// These names are the keys that Register files the builders under and that Start and
		/// LoadScene take; the start passes Intro.
		/// </summary>
		public const string Intro = "Intro", Hangar = "Hangar", Streets = "Streets";

		/// <summary>Registers the three scene builders with the engine (the intro first, as the build's first scene).</summary>
		public static void Register()
		{
			Engine.RegisterScene(Intro, BuildIntro);
			Engine.RegisterScene(Hangar, BuildHangar);
			Engine.RegisterScene(Streets, BuildStreets);
		}

		/// <summary>A fresh start for a test or the start: resets the engine (PlayerPrefs are read again from their
		/// file), registers the scenes and loads one of them (the intro by default).</summary>
		public static void Start(string scene = Intro)
		{
			// The engine is reset before Register, so the builders are handed to the fresh engine,
			// and LoadScene then runs the builder named by scene.
			Engine.Reset();
			Register();
			Engine.LoadScene(scene);
		}

		/// <summary>The splash: IntroManager signs in, fades and loads "Hangar".</summary>
		public static void BuildIntro()
		{
			// BeginScene clears the path table, the grid cells and the root list first. Place then
			// starts again at cell 0, and FillScene reaches only the objects this build makes.
			Kit.BeginScene();
			Common();
			Kit.Add<OpenKitManager>("OpenKitManager");
			IntroManager intro = Kit.Add<IntroManager>("Intro");
			// The field is set here, before FillScene, so Fill finds it non-null and leaves this
			// child in place instead of making a placeholder.
			intro.backgroundTransform = Kit.Child(intro.transform, "Background", Vector3.zero, true);
			// FillScene runs last, so every reference set by hand above survives and only the
			// fields still empty get blank placeholders; it also turns off the renderers of
			// screens.
			Kit.FillScene();
		}

		/// <summary>The title menus and every game but the tutorial.</summary>
		public static void BuildHangar()
		{
			Kit.BeginScene();
			Common();
			Managers();
			CourtObjects();
			TitleScene.Build();
			GameScene.Build(false);
			// The bare name "ballsScreen" skips a field of that name in every game type, so Fill
			// leaves it as it is.
			Kit.FillScene("ballsScreen");
		}

		/// <summary>The tutorial: a game scene whose GameManager launches itself.</summary>
		public static void BuildStreets()
		{
			Kit.BeginScene();
			Common();
			Managers();
			CourtObjects();
			GameScene.Build(true);
			// Besides "ballsScreen", the typed entry "GameManager.titleManager" keeps Fill off
			// that one field of GameManager only; this builder makes no TitleScene.
			Kit.FillScene("ballsScreen", "GameManager.titleManager");
		}

		#region Shared parts
		/// <summary>Cameras, the fader and the reward screen: what every scene has.</summary>
		static void Common()
		{
			// Woken first, as the game's script order has it: GameCamera's Awake reads DeviceManager.i.
			Kit.Add<DeviceManager>("DeviceManager");
			// Path with no slash makes a root object, so it is in the root list and is filled and
			// searched like the rest of the scene.
			GameObject main = Kit.Path("Main Camera");
			main.tag = "MainCamera";
			Camera cam = main.AddComponent<Camera>();
			cam.fieldOfView = 40f;
			// This mask is every layer except 5 and 28, which the two orthographic cameras below
			// draw.
			cam.cullingMask = ~((1 << Kit.UILayer) | (1 << Kit.ControllerLayer));
			main.AddComponent<AudioListener>();
			main.AddComponent<CameraShake>();
			main.AddComponent<CameraSway>();
			main.transform.position = new Vector3(0f, 20f, -60f);
			// The camera sits at (0, 20, -60) and turns to face the world origin, where the court
			// is built.
			main.transform.LookAt(Vector3.zero);

			// Depths 10 and 11 draw the controller camera after the UI camera, and both after the
			// main camera. OrthoCamera sets their clear flags to Depth, so each draws over the
			// image below.
			OrthoCamera("UI Camera", "UICamera", Kit.UIOrigin, Kit.UILayer, 10f);
			OrthoCamera("Controller Camera", "ControllerCamera", Kit.ControllerOrigin, Kit.ControllerLayer, 11f);
			// Its origin at y 3000 is apart from the UI (1000) and controller (2000) points, so
			// the three orthographic views never see each other's objects; it starts disabled.
			Camera vignetteCam = OrthoCamera("Vignette Camera", "VignetteCamera", new Vector3(0f, 3000f, 0f), 29, 5f);
			vignetteCam.enabled = false;

			GameObject fader = Kit.Path("Fader");
			Kit.Renderer(fader).enabled = false;
			fader.AddComponent<Fader>();
			Kit.Add<AudioManager>("AudioManager");
			Kit.Add<QualityManager>("QualityManager");
			Kit.Add<LightManager>("LightManager");
			Kit.Add<MusicManager>("MusicManager");
			// Add finds the existing "MusicManager" object through Path, so the AudioSource goes
			// on the same object as the MusicManager.
			Kit.Add<AudioSource>("MusicManager");
			RewardUI();
		}

		/// <summary>
		/// The camera is placed 10 units in front of origin on -z and keeps the identity rotation,
		/// so it looks down +z at the grid that Kit.Place lays out. With size 5 the view is 10
		/// units tall, so the top grid row at origin.y + 4.4 is inside it.
		/// </summary>
		static Camera OrthoCamera(string name, string tag, Vector3 origin, int layer, float depth)
		{
			GameObject go = Kit.Path(name);
			go.tag = tag;
			go.transform.position = origin + new Vector3(0f, 0f, -10f);
			Camera c = go.AddComponent<Camera>();
			c.orthographic = true;
			c.orthographicSize = Kit.UIOrthoSize;
			c.cullingMask = 1 << layer;
			c.depth = depth;
			c.clearFlags = CameraClearFlags.Depth;
			return c;
		}

		/// <summary>The scratch-off reward screen: three cards, one reward template per reward type, a continue button.</summary>
		static void RewardUI()
		{
			// Screen sets the whole root to the UI layer first. The cards and buttons made under t
			// inherit layer 5 from their parent, so Place puts them on the UI grid.
			RewardScreen screen = Kit.Screen<RewardScreen>("Reward Screen");
			Transform t = screen.transform;
			List<ScratchOffItem> cards = new List<ScratchOffItem>();
			for (int i = 0; i < 3; i++)
			{
				// Null target and message become an empty messageName in Kit.Button. Nothing on
				// layer 5 is placed before these cards, so they take cells 0 to 2: x = -7.5, -6.9
				// and -6.3 at y 1004.4.
				ScratchOffItem card = Kit.Button<ScratchOffItem>(t, "Card " + (i + 1), null, null);
				// A thin card (the scratch brush reaches 0.08 units from a touch) whose scratch mesh is a quad of four corners.
				card.GetComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.02f);
				card.gameObject.AddComponent<AudioSource>();
				card.meshFilter = card.gameObject.AddComponent<MeshFilter>();
				Mesh quad = new Mesh();
				quad.vertices = new[] { new Vector3(-0.2f, -0.2f, 0f), new Vector3(0.2f, -0.2f, 0f), new Vector3(-0.2f, 0.2f, 0f), new Vector3(0.2f, 0.2f, 0f) };
				quad.uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
				// Two triangles, (0, 2, 1) and (2, 3, 1), cover the 0.4-unit square; the uv of
				// each corner runs from (0, 0) to (1, 1).
				quad.triangles = new[] { 0, 2, 1, 2, 3, 1 };
				card.meshFilter.sharedMesh = quad;
				cards.Add(card);
			}
			screen.cards = cards.ToArray();
			List<ScratchReward> templates = new List<ScratchReward>();
			// One template is made for each value of the enum, so adding a reward type adds a
			// template without any change here.
			foreach (ScratchRewardType type in Enum.GetValues(typeof(ScratchRewardType)))
			{
				GameObject go = Kit.Go("Reward " + type, t);
				// Templates start inactive. Fill still reaches their fields, since it gathers
				// components with inactive ones included.
				go.SetActive(false);
				Kit.Renderer(go);
				ScratchReward r = go.AddComponent<ScratchReward>();
				r.type = type;
				r.text = Kit.Text(go.transform, "Text");
				Kit.Child(go.transform, "Quad", Vector3.zero, true);
				Transform shoes = Kit.Child(go.transform, "shoes");
				Kit.Child(shoes, "Object", Vector3.zero, true);
				Kit.Child(shoes, "Object1", Vector3.zero, true);
				templates.Add(r);
			}
			screen.rewardTemplates = templates.ToArray();
			// The button sends "ContinuePressed" to the screen's own object, and Labelled gives it
			// a label text reading "Continue".
			screen.continueButton = Labelled(t, "Continue", screen.gameObject, "ContinuePressed");
		}

		/// <summary>A button with a label text named after it.</summary>
		public static UIButton Labelled(Transform parent, string name, GameObject target, string message)
		{
			return Labelled<UIButton>(parent, name, target, message);
		}
		/// <summary>
		/// The label is a CCText child named "Label" whose text is the button's name, as in the
		/// "Continue" button above.
		/// </summary>
		public static T Labelled<T>(Transform parent, string name, GameObject target, string message) where T : UIButton
		{
			T b = Kit.Button<T>(parent, name, target, message);
			Kit.Text(b.transform, "Label", name);
			return b;
		}

		/// <summary>The managers that the title and the games share.</summary>
		static void Managers()
		{
			CharacterData.AddCharacterManager();
			Kit.Add<Boombox>("Boombox");
			Kit.Add<TutorialManager>("TutorialManager");
			Kit.Add<AdManager>("AdManager");
			Kit.Add<OpenKitManager>("OpenKitManager");
			Kit.Add<SessionMManager>("SessionMManager");
			Kit.Add<CurrencyManager>("CurrencyManager");
			Kit.Add<PushRewardManager>("PushRewardManager");
			Kit.Add<TimestampManager>("TimestampManager");
			Kit.Add<MissionManager>("MissionManager");
			Kit.Add<StatsManager>("StatsManager");
			Kit.Add<LocalHighScoreManager>("LocalHighScoreManager");
			// The Hotspots board, with a Play Game Services id and an OpenKit id, so reports reach both services.
			Kit.Add<LeaderboardManager>("LeaderboardManager").leaderboards = new[] { new Leaderboard("HOTSPOTS_SCORE", "hotspots_score", string.Empty, 1) };
			Kit.Add<PowerupManager>("PowerupManager");
			Kit.Add<MultiplayerGameManager>("MultiplayerGameManager");
			Kit.Add<MultiplayerManager>("MultiplayerManager");
			// NetworkTime goes on the same object as the MultiplayerManager, because Path returns
			// the object already made at that path.
			Kit.Add<NetworkTime>("MultiplayerManager");
			Kit.Add<PlayerManager>("PlayerManager");
			Kit.Add<AnimationManager>("AnimationManager");
			AchievementManager ach = Kit.Add<AchievementManager>("AchievementManager");
			// The array is non-null, so Fill leaves it and its three elements alone; each element
			// has only its name set.
			ach.achievements = Array.ConvertAll(new[] { "WIN_TEAM_MATCH", "250_IN_HOTSPOTS", "500_IN_HOTSPOTS" }, n => { Achievement a = new Achievement(); a.name = n; return a; });
			BallManager bm = Kit.Add<BallManager>("BallManager");
			bm.ballPrefabs = Prefabs.Balls();
			Kit.Add<UIManager>("UIManager");

			Kit.Add<Swiper>("Swiper");
			Swiper sw = Kit.Path("Swiper").GetComponent<Swiper>();
			// Swiper is a root object that stays at the world origin, so these local positions are
			// world ones: 20 units left and right of the UI origin and 1 unit behind it.
			sw.blackTransform = Kit.Child(sw.transform, "Black", Kit.UIOrigin + new Vector3(-20f, 0f, 1f), true);
			sw.endTransform = Kit.Child(sw.transform, "End", Kit.UIOrigin + new Vector3(20f, 0f, 1f), true);

			GameObject vignette = Kit.Path("Vignette");
			Kit.Renderer(vignette).enabled = false;
			vignette.AddComponent<Vignette>().textures = Kit.Textures(2);

			DunkRunway runway = Kit.Add<DunkRunway>("DunkRunway");
			// Each side gets three children with renderers, named "Left Light 0" to "Left Light 2"
			// and likewise for the right.
			runway.leftLights = Lights(runway.transform, "Left Light", 3);
			runway.rightLights = Lights(runway.transform, "Right Light", 3);

			DialogManager dm = Kit.Add<DialogManager>("DialogManager");
			dm.transform.position = Kit.UIOrigin;
			dm.oneButtonDialog = DialogPrefab("One Button Dialog", "Button 1");
			dm.twoButtonDialog = DialogPrefab("Two Button Dialog", "Button 1", "Cancel Button");
			MissionsData();
		}

		static Transform[] Lights(Transform parent, string name, int n)
		{
			Transform[] a = new Transform[n];
			for (int i = 0; i < n; i++) a[i] = Kit.Child(parent, name + " " + i, Vector3.zero, true);
			return a;
		}

		/// <summary>
		/// Returns whatever Dialog the build callback stored, so the result is null unless
		/// Kit.Prefab has run that callback by the time it returns.
		/// </summary>
		static Dialog DialogPrefab(string name, params string[] buttons)
		{
			Dialog dialog = null;
			Kit.Prefab(name, go =>
			{
				// The prefab root takes the UI layer before its buttons are made, so each Labelled
				// button inherits layer 5 and is placed on the UI grid. Its root is not in the
				// scene's root list, and Kit.Prefab fills it instead.
				go.layer = Kit.UILayer;
				go.transform.position = Kit.UIOrigin;
				dialog = go.AddComponent<Dialog>();
				dialog.titleText = Kit.Text(go.transform, "Title");
				dialog.bodyText = Kit.Text(go.transform, "Body");
				// Every button sends "ButtonPressed" to the dialog's own object, whatever its
				// name.
				foreach (string b in buttons) Labelled(go.transform, b, go, "ButtonPressed");
			});
			return dialog;
		}

		/// <summary>Missions: a few levels of three missions each.</summary>
		static void MissionsData()
		{
			MissionManager mm = Kit.Path("MissionManager").GetComponent<MissionManager>();
			MissionData.Fill(mm);
		}

		/// <summary>The court: camera views, locations, floor, fences, baskets and the court manager.</summary>
		static void CourtObjects()
		{
			Court court = Kit.Add<Court>("Court");
			court.cameraViewsTransform = Kit.Child(court.transform, "Camera Views");
			View(court.cameraViewsTransform, "Start Title View", new Vector3(30f, 6f, -30f), new Vector3(40f, 8f, 0f));
			View(court.cameraViewsTransform, "Start Title 2 View", new Vector3(10f, 15f, -40f), new Vector3(40f, 8f, 0f));
			View(court.cameraViewsTransform, "Start Title 3 View", new Vector3(50f, 20f, -30f), new Vector3(40f, 8f, 0f));
			View(court.cameraViewsTransform, "Title View", new Vector3(25f, 8f, -25f), new Vector3(40f, 8f, 0f));
			View(court.cameraViewsTransform, "Missions View", new Vector3(0f, 10f, -30f), new Vector3(0f, 5f, 0f));
			View(court.cameraViewsTransform, "Arcade View", new Vector3(-20f, 10f, -30f), new Vector3(-30f, 5f, 0f));
			View(court.cameraViewsTransform, "Customize View", new Vector3(0f, 6f, -20f), new Vector3(0f, 4f, 0f));
			View(court.cameraViewsTransform, "Main", new Vector3(0f, 35f, -70f), Vector3.zero);
			View(court.cameraViewsTransform, "Main Alt", new Vector3(0f, 45f, -60f), Vector3.zero);
			View(court.cameraViewsTransform, "Replay View", new Vector3(30f, 15f, -30f), new Vector3(42f, 10f, 0f));
			View(court.cameraViewsTransform, "Hotspots", new Vector3(10f, 30f, -50f), new Vector3(30f, 0f, 0f));
			court.courtLocationsTransform = Kit.Child(court.transform, "Court Locations");
			Transform loc = court.courtLocationsTransform;
			// View serves the court locations too: each is a transform at a point, turned to face
			// a second point.
			View(loc, "Title Character Transform", new Vector3(30f, 0f, -5f), new Vector3(25f, 0f, -25f));
			View(loc, "Free Throw Transform", new Vector3(27f, 0f, 0f), new Vector3(42f, 0f, 0f));
			// Each of these three locations gets six numbered children, laid out by Numbered in
			// that location's own turned frame.
			Numbered(View(loc, "Shootout", new Vector3(25f, 0f, 0f), new Vector3(42f, 0f, 0f)), 6);
			Numbered(View(loc, "Around The World Hotspots", new Vector3(25f, 0f, 0f), new Vector3(42f, 0f, 0f)), 6);
			Numbered(View(loc, "Around The World", new Vector3(25f, 0f, 0f), new Vector3(42f, 0f, 0f)), 6);
			court.surfaceRenderer = Kit.Renderer(Kit.Child(court.transform, "Surface").gameObject);

			// A box 1 unit tall centred at y -0.5 puts the floor's top face at y 0, across 140 by
			// 90 units.
			GameObject floor = Kit.Go("Floor", court.transform);
			floor.layer = Kit.FloorLayer;
			floor.transform.position = new Vector3(0f, -0.5f, 0f);
			Kit.Box(floor, new Vector3(140f, 1f, 90f));
			court.collidersTransform = floor.transform;
			// With side 1 the trigger box is centred at x 38; at 24 wide it spans x 26 to 50, and
			// with height 10 at y 5 it runs from y 0 to y 10. Side -1 mirrors it.
			court.rightTwoPointRegion = Fence(court.transform, "Right Two Point Region", 1);
			court.leftTwoPointRegion = Fence(court.transform, "Left Two Point Region", -1);
			// Collisions between the player layer (8) and the fence layer (22) are turned off for
			// the whole physics scene, not only for this court.
			Physics.IgnoreLayerCollision(Kit.PlayerLayer, Kit.FenceLayer);

			CourtManager cm = Kit.Add<CourtManager>("CourtManager");
			cm.LeftBasket = Basket("Left Basket", -1);
			cm.RightBasket = Basket("Right Basket", 1);
			// The 3D button under the right basket that the main menu shows (layer 30, through the main camera).
			GameObject b3d = Kit.Go("Basket Button", cm.RightBasket.transform);
			b3d.layer = Kit.Menu3DLayer;
			b3d.transform.localPosition = new Vector3(0f, -3f, 0f);
			Kit.Renderer(b3d);
			Kit.Box(b3d, new Vector3(2f, 2f, 2f));
			UIButton ub = b3d.AddComponent<UIButton>();
			// These empty arrays are non-null, so Fill leaves them. Unlike Kit.Button, this button
			// is not placed in a grid and gets no target or message.
			ub.textures = new Texture2D[0];
			ub.colors = new Color[0];
			cm.coinPrefab = Prefabs.Coin();
		}

		static Transform View(Transform parent, string name, Vector3 position, Vector3 lookAt)
		{
			Transform t = Kit.Child(parent, name);
			t.position = position;
			t.LookAt(lookAt);
			return t;
		}

		/// <summary>
		/// With n = 6, n / 2 is 3 in integer maths, so children "1" to "6" sit at local (0, 0,
		/// -18), (-4, 0, -12), (-8, 0, -6), (-12, 0, 0), (-16, 0, 6) and (-20, 0, 12).
		/// </summary>
		static void Numbered(Transform parent, int n)
		{
			for (int i = 0; i < n; i++)
				Kit.Child(parent, (i + 1).ToString(), new Vector3(-4f * i, 0f, 6f * (i - n / 2)));
		}

		static Collider Fence(Transform parent, string name, int side)
		{
			GameObject go = Kit.Go(name, parent);
			go.layer = Kit.FenceLayer;
			go.transform.position = new Vector3(side * 38f, 5f, 0f);
			return Kit.Box(go, new Vector3(24f, 10f, 36f), true);
		}

		/// <summary>
		/// With side 1 the basket sits at (42, 10, 0) and faces -x, towards the middle. The
		/// backboard is 2 units behind it at x 44, and the front rim is 1.4 units in front at x
		/// 40.6.
		/// </summary>
		static Basket Basket(string name, int side)
		{
			GameObject go = Kit.Path(name);
			go.transform.position = new Vector3(side * 42f, 10f, 0f);
			go.transform.rotation = Quaternion.LookRotation(new Vector3(-side, 0f, 0f));
			Basket b = go.AddComponent<Basket>();
			GameObject score = Kit.Go("Score", go.transform);
			score.layer = Kit.IgnoreRaycastLayer;
			// The score box is a 2 by 0.6 by 2 trigger, placed 0.4 below the basket on the Ignore
			// Raycast layer.
			b.scoreCollider = Kit.Box(score, new Vector3(2f, 0.6f, 2f), true);
			score.transform.localPosition = new Vector3(0f, -0.4f, 0f);
			GameObject board = Kit.Go("Backboard", go.transform);
			board.transform.position = new Vector3(side * 44f, 12f, 0f);
			Kit.Box(board, new Vector3(0.4f, 4f, 7f));
			GameObject rim = Kit.Go("Rim Front", go.transform);
			rim.transform.position = new Vector3(side * 40.6f, 10f, 0f);
			Kit.Box(rim, new Vector3(0.2f, 0.2f, 2.4f));
			b.rimColliders = new Collider[] { board.GetComponent<Collider>(), rim.GetComponent<Collider>() };
			// The hand targets are 0.5 units to each side and 1 unit forward in the basket's
			// frame, which faces the middle of the court.
			b.leftHandTarget = Kit.Child(go.transform, "Left Hand Target", new Vector3(-0.5f, 0f, 1f));
			b.rightHandTarget = Kit.Child(go.transform, "Right Hand Target", new Vector3(0.5f, 0f, 1f));
			b.rimRadius = 1.2f;
			return b;
		}
		#endregion
	}
}
