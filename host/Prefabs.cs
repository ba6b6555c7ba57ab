// The start: the prefabs the scripts instantiate (players, balls, coin, hotspot, cone, VS screen) and the players' animator controller, as data.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameHost
{
	/// <summary>Prefabs (assets: not in the scene until instantiated) with blank art.</summary>
	public static class Prefabs
	{
		/// <summary>A player prefab: Player, PlayerAnimator with the controller, CharacterController, Bot, PlayerAgent, on layer 8.</summary>
		public static Player Player(int id, string playerName, float ability)
		{
			// p stays null until the builder callback passed to Kit.Prefab assigns it, and the
			// method returns whatever that callback assigned.
			Player p = null;
			Kit.Prefab("Player " + id, go =>
			{
				go.layer = Kit.PlayerLayer;
				CharacterController cc = go.AddComponent<CharacterController>();
				// With the centre at y 3 and height 6, the capsule runs from 3 - 6/2 = 0 to 6, so
				// its bottom sits at the object's origin.
				cc.center = new Vector3(0f, 3f, 0f);
				cc.height = 6f;
				cc.radius = 1.2f;
				Animator animator = go.AddComponent<Animator>();
				// Every player prefab gets the same controller object, because Controller() builds
				// it once and then returns the cached copy.
				animator.runtimeAnimatorController = Controller();
				PlayerAnimator pa = go.AddComponent<PlayerAnimator>();
				pa.animator = animator;
				p = go.AddComponent<Player>();
				p.id = id;
				p.playerName = playerName;
				// The chained assignment gives all five abilities the one value passed in. For
				// example, ability 0.7 sets 2-point, 3-point, dunk, steal and speed all to 0.7.
				p.shooting2PtAbility = p.shooting3PtAbility = p.dunkAbility = p.stealAbility = p.speedAbility = ability;
				p.playerAnimator = pa;
				p.animator = animator;
				p.characterController = cc;
				GameObject body = Kit.Go("Body", go.transform);
				p.mainRenderer = Kit.Renderer(body);
				// Head is made a child of Hips rather than of the root, so it hangs under the hips
				// in the hierarchy.
				Transform hips = Kit.Child(go.transform, "Hips", new Vector3(0f, 3f, 0f));
				Kit.Child(hips, "Head", new Vector3(0f, 2.5f, 0f));
				// Of these anchors, only the ball anchor is kept in a Player field; the two view
				// anchors are left as named children.
				p.ballTransform = Kit.Child(go.transform, "Ball Transform", new Vector3(0.8f, 3f, 0.8f));
				Kit.Child(go.transform, "shoulder view", new Vector3(1.5f, 6f, -4f));
				Kit.Child(go.transform, "behind view", new Vector3(0f, 7f, -10f));
				go.AddComponent<PlayerAgent>();
			});
			return p;
		}

		/// <summary>
		/// Cache for Controller(). It is null until the first call and is then shared by every
		/// later call.
		/// </summary>
		static RuntimeAnimatorController s_Controller;

		/// <summary>
		/// The players' controller: the states PlayerAnimator names ("Base Layer.Shoot", "Arms Layer.Pass", "Dunks.&lt;name&gt;",
		/// "Score Taunts.N", "Blink.Blinking", …) with clip lengths, the animation events (DropBall, ShootRelease, DunkSlap,
		/// FinishedDunking) and the transitions its parameters drive. Layers: 0 base, 1 shooting, 2 arms, 3 face, 4 blink.
		/// </summary>
		public static RuntimeAnimatorController Controller()
		{
			// Returning the cached controller keeps each player prefab from rebuilding the
			// parameters, layers and states.
			if (s_Controller != null) return s_Controller;
			RuntimeAnimatorController c = new RuntimeAnimatorController("Player");
			// These bools are the conditions the transitions below test by name, so a name here
			// must match the WhenTrue and WhenFalse strings exactly.
			foreach (string b in new[] { "Has Ball", "Is Shooting", "Is Dunking", "Is Blocking", "Is Blocking Slap", "Is Stealing", "Is Passing", "Is Catching", "Is Grabbing", "Is Blinking", "Is Stunned", "Is Jump Balling", "Jump" })
				c.AddParameter(b, AnimatorControllerParameterType.Bool);
			foreach (string f in new[] { "Speed", "Direction" }) c.AddParameter(f, AnimatorControllerParameterType.Float);
			// Of the int parameters, the transitions below read "Dunk", to pick the dunk state by
			// index, and "Taunt", to pick a score taunt from 1 to 3.
			foreach (string n in new[] { "Dunk", "Taunt", "Face", "Idle", "LandHang" }) c.AddParameter(n, AnimatorControllerParameterType.Int);

			AnimatorControllerLayer baseLayer = c.AddLayer("Base Layer");
			baseLayer.defaultState = "Idle";
			baseLayer.AddState("Idle", 2f, true);
			baseLayer.AddState("Move Blend Tree", 1f, true);
			// The ShootRelease event sits at 0.8, inside the 1.2 length of the Shoot state, about
			// two thirds of the way through.
			baseLayer.AddState("Shoot", 1.2f).AddEvent(0.8f, "ShootRelease");
			baseLayer.AddState("Block", 1f);
			baseLayer.AddState("Block Landing", 0.4f);
			baseLayer.AddState("Steal", 0.6f);
			baseLayer.AddState("Landing", 0.4f);
			baseLayer.AddState("Stunned", 1f);
			baseLayer.AddState("Jump Ball", 1f);
			baseLayer.AddState("Dunks.Dunk Blend Tree", 1f);
			baseLayer.AddState("Dunks.Dunk Hang", 1f);
			baseLayer.AddState("Dunks.Dunk Hang 0", 1f);
			// Both directions use the same Speed threshold of 0.1. Above it, Idle goes to moving;
			// below it, moving goes back to Idle. At exactly 0.1 neither condition holds, so the
			// current state is kept.
			baseLayer.AddTransition("Idle", "Move Blend Tree", 0.1f).WhenGreater("Speed", 0.1f);
			baseLayer.AddTransition("Move Blend Tree", "Idle", 0.1f).WhenLess("Speed", 0.1f);
			// Shoot also needs "Is Dunking" false, so when both flags are set, only the dunk's
			// any-state transition can fire.
			baseLayer.AddAnyStateTransition("Shoot", 0.05f).WhenTrue("Is Shooting").WhenFalse("Is Dunking");
			baseLayer.AddAnyStateTransition("Block", 0.05f).WhenTrue("Is Blocking");
			baseLayer.AddAnyStateTransition("Steal", 0.05f).WhenTrue("Is Stealing");
			baseLayer.AddAnyStateTransition("Stunned", 0.05f).WhenTrue("Is Stunned");
			baseLayer.AddAnyStateTransition("Jump Ball", 0.05f).WhenTrue("Is Jump Balling");
			// Shoot and Block each hand over to their landing state at 95% of their length, with a
			// 0.1 blend.
			baseLayer.AddTransition("Shoot", "Landing", 0.1f).AtExitTime(0.95f);
			baseLayer.AddTransition("Block", "Block Landing", 0.1f).AtExitTime(0.95f);
			// A dunk's state is matched to its index in CharacterData.DunkNames. The name at index
			// i plays when "Is Dunking" is true and Dunk equals i, so the first name plays at Dunk
			// 0.
			string[] dunks = CharacterData.DunkNames;
			for (int i = 0; i < dunks.Length; i++)
			{
				string state = "Dunks." + dunks[i];
				// Each dunk state is 1.6 long, with DunkSlap at 0.9 and FinishedDunking at 1.5, so
				// both events fall inside the state.
				baseLayer.AddState(state, 1.6f).AddEvent(0.9f, "DunkSlap").AddEvent(1.5f, "FinishedDunking");
				baseLayer.AddAnyStateTransition(state, 0.05f).WhenTrue("Is Dunking").WhenEquals("Dunk", i);
			}

			AnimatorControllerLayer shooting = c.AddLayer("Shooting Layer");
			shooting.AddState("Empty", 1f, true);
			shooting.AddState("Hold Ball", 1f, true);
			// This layer follows "Has Ball" both ways: it holds the ball while the bool is true
			// and returns to Empty when it turns false.
			shooting.AddTransition("Empty", "Hold Ball", 0.1f).WhenTrue("Has Ball");
			shooting.AddTransition("Hold Ball", "Empty", 0.1f).WhenFalse("Has Ball");

			AnimatorControllerLayer arms = c.AddLayer("Arms Layer");
			arms.AddState("Empty", 1f, true);
			arms.AddState("Pass", 0.5f).AddEvent(0.25f, "DropBall");
			arms.AddState("Catch", 0.4f);
			arms.AddState("Grab", 0.4f);
			arms.AddState("Block Slap", 0.4f);
			arms.AddAnyStateTransition("Pass", 0.05f).WhenTrue("Is Passing");
			arms.AddAnyStateTransition("Catch", 0.05f).WhenTrue("Is Catching");
			arms.AddAnyStateTransition("Grab", 0.05f).WhenTrue("Is Grabbing");
			arms.AddAnyStateTransition("Block Slap", 0.05f).WhenTrue("Is Blocking Slap");
			// Taunt states are numbered 1 to 3, so a Taunt value of 0 matches none of these
			// transitions.
			for (int i = 1; i <= 3; i++)
			{
				arms.AddState("Score Taunts." + i, 1.5f);
				arms.AddAnyStateTransition("Score Taunts." + i, 0.1f).WhenEquals("Taunt", i);
			}

			AnimatorControllerLayer face = c.AddLayer("Face");
			face.AddState("Neutral", 1f, true);

			AnimatorControllerLayer blink = c.AddLayer("Blink");
			blink.AddState("Open", 3f, true);
			blink.AddState("Blinking", 0.2f);
			blink.AddTransition("Open", "Blinking", 0.02f).WhenTrue("Is Blinking");
			// The controller is cached before it is returned, so later calls take the early exit
			// above.
			s_Controller = c;
			return c;
		}

		/// <summary>The ball prefabs, one per BallItem id: a solid sphere, a wider trigger, a rigidbody, tag "Ball".</summary>
		public static Ball[] Balls()
		{
			List<Ball> list = new List<Ball>();
			// One prefab is made for each id in CharacterData.BallIDs. The returned array follows
			// that order, so an array index is not the ball id.
			foreach (int id in CharacterData.BallIDs)
			{
				Kit.Prefab("Ball " + id, go =>
				{
					go.tag = "Ball";
					Ball b = go.AddComponent<Ball>();
					b.id = id;
					b.mainRenderer = Kit.Renderer(go);
					SphereCollider solid = go.AddComponent<SphereCollider>();
					solid.radius = 0.5f;
					b.mainCollider = solid;
					GameObject trig = Kit.Go("Trigger", go.transform);
					SphereCollider t = trig.AddComponent<SphereCollider>();
					// The trigger's radius of 1.2 against the solid sphere's 0.5 means overlaps
					// are reported up to 0.7 beyond the ball's surface.
					t.radius = 1.2f;
					t.isTrigger = true;
					b.triggerCollider = t;
					Rigidbody rb = go.AddComponent<Rigidbody>();
					// A kinematic rigidbody is not moved by forces or gravity; the ball moves only
					// when something sets its transform or clears the flag.
					rb.isKinematic = true;
					b.shadowTransform = Kit.Child(go.transform, "Shadow", Vector3.zero, true);
					b.trailRenderer = Kit.Renderer(Kit.Child(go.transform, "Trail").gameObject);
					list.Add(b);
				});
			}
			return list.ToArray();
		}

		/// <summary>A court coin: trigger collider, rigidbody, two value materials.</summary>
		public static Coin Coin()
		{
			Coin c = null;
			Kit.Prefab("Coin", go =>
			{
				c = go.AddComponent<Coin>();
				Kit.Box(go, new Vector3(1f, 1f, 1f), true);
				// Unlike the ball and the cone, the coin's rigidbody is left non-kinematic.
				go.AddComponent<Rigidbody>();
				c.coinObject = Kit.Child(go.transform, "Coin Object", Vector3.zero, true);
				c.shadowTransform = Kit.Child(go.transform, "Shadow", Vector3.zero, true);
				// There are two value materials and two impact clips, one pair each.
				c.valueMaterials = new[] { Kit.Material(), Kit.Material() };
				c.impactClips = Kit.Clips("Coin Impact", 2);
			});
			return c;
		}

		/// <summary>A hotspot: a ring mesh with a spinner, three textures, a trigger capsule.</summary>
		public static Hotspot Hotspot(string name)
		{
			Hotspot h = null;
			Kit.Prefab(name, go =>
			{
				h = go.AddComponent<Hotspot>();
				GameObject mesh = Kit.Go("Mesh", go.transform);
				h.mesh = Kit.Renderer(mesh);
				h.spinner = mesh.AddComponent<Spinner>();
				h.textures = Kit.Textures(3);
				CapsuleCollider cap = go.AddComponent<CapsuleCollider>();
				cap.isTrigger = true;
				cap.radius = 3f;
				cap.height = 8f;
				// The capsule's radius of 3, height of 8 and centre at y 4 give a trigger from y 0
				// to 8 and 6 across, around the ring.
				cap.center = new Vector3(0f, 4f, 0f);
				h.capsuleCollider = cap;
				h.outsideColor = Color.white;
				h.insideColor = Color.yellow;
			});
			return h;
		}

		/// <summary>A cone obstacle that falls onto the court.</summary>
		public static GameObject Cone()
		{
			return Kit.Prefab("Cone", go =>
			{
				Kit.Renderer(go);
				Cone c = go.AddComponent<Cone>();
				c.shadowTransform = Kit.Child(go.transform, "Shadow", Vector3.zero, true);
				// The linear curve maps 0 to 0 and 1 to 1, so the fall goes at an even rate.
				c.fallCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
				c.impactClips = Kit.Clips("Cone Impact", 2);
				c.playerImpactClips = Kit.Clips("Cone Player Impact", 2);
				Kit.Box(go, new Vector3(1.5f, 3f, 1.5f), true);
				Rigidbody rb = go.AddComponent<Rigidbody>();
				rb.isKinematic = true;
			});
		}

		/// <summary>The VS intro screen (instantiated by GameManager for Arcade games).</summary>
		public static VSScreen VSScreen()
		{
			VSScreen vs = null;
			Kit.Prefab("VS Screen", go =>
			{
				vs = go.AddComponent<VSScreen>();
				Transform t = go.transform;
				// All three camera anchors are turned towards the same point, (0, 4, 0), from
				// different distances in front.
				vs.cameraView = Pose(t, "Camera View", new Vector3(0f, 8f, -30f), new Vector3(0f, 4f, 0f));
				vs.cameraView2 = Pose(t, "Camera View 2", new Vector3(0f, 10f, -40f), new Vector3(0f, 4f, 0f));
				vs.straightOnCameraView = Pose(t, "Straight On Camera View", new Vector3(0f, 6f, -25f), new Vector3(0f, 4f, 0f));
				vs.arcadePlayerTransforms = Row(t, "Arcade Player", 4, false);
				vs.challengePlayerTransforms = Row(t, "Challenge Player", 2, false);
				vs.leftBackgrounds = Row(t, "Left Background", 2, true);
				vs.rightBackgrounds = Row(t, "Right Background", 2, true);
				vs.flagContainer = Kit.Go("Flags", t);
				Renderer[] flags = new Renderer[2];
				for (int i = 0; i < 2; i++)
				{
					GameObject f = Kit.Go("Flag " + i, vs.flagContainer.transform);
					flags[i] = Kit.Renderer(f);
					f.AddComponent<InteractiveCloth>();
				}
				vs.flags = flags;
				// There are six flag collider anchors. Only indices 1 to 4 get a box, put on the
				// ignore-raycast layer; anchors 0 and 5 stay bare transforms.
				vs.flagColliders = Row(vs.flagContainer.transform, "Flag Collider", 6, false);
				for (int i = 1; i <= 4; i++) Kit.Box(vs.flagColliders[i].gameObject, Vector3.one, true).gameObject.layer = Kit.IgnoreRaycastLayer;
			});
			return vs;
		}

		/// <summary>
		/// Transform.LookAt takes a world point, so lookAt is read in world space even though
		/// position goes through Kit.Child.
		/// </summary>
		static Transform Pose(Transform parent, string name, Vector3 position, Vector3 lookAt)
		{
			Transform t = Kit.Child(parent, name, position);
			t.LookAt(lookAt);
			return t;
		}

		static Transform[] Row(Transform parent, string name, int n, bool renderers)
		{
			Transform[] a = new Transform[n];
			// The x positions follow -6 + 4i. For n = 4 that gives -6, -2, 2, 6, centred on 0; for
			// n = 2 it gives -6 and -2; for n = 6 it runs from -6 to 14.
			for (int i = 0; i < n; i++) a[i] = Kit.Child(parent, name + " " + i, new Vector3(-6f + 4f * i, 0f, 0f), renderers);
			return a;
		}
	}
}
