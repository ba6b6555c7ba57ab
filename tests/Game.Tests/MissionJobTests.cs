using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// The missions job played from the start: a Hotspots game on a level's last mission completes it in play,
/// shows "CHALLENGE COMPLETE", then the level-completed screen, whose Done returns to the title at the missions view.
/// </summary>
public class MissionJobTests : EngineTestBase
{
	readonly ITestOutputHelper m_Out;
	readonly StringWriter m_Log = new StringWriter();
	public MissionJobTests(ITestOutputHelper o) { m_Out = o; }

	void Play(params string[] lines) { foreach (string l in lines) Commands.Run(l, m_Log); }
	static string F(float v) { return v.ToString("F1", CultureInfo.InvariantCulture); }
	static string Look() { StringWriter w = new StringWriter(); Commands.Look(w); return w.ToString(); }
	static bool Sees(string what) { return Look().Contains(what); }
	static bool Text(string path, string text) { return Commands.VisibleTexts().Any(t => t.Key == path && t.Value == text); }
	static Player Main { get { return PlayerManager.i.MainPlayer; } }
	static float Flat(Vector3 v) { v.y = 0f; return v.magnitude; }

	static bool Until(Func<bool> cond, float seconds)
	{
		for (float t = 0f; t < seconds; t += 0.1f) { if (cond()) return true; Engine.Run(0.1f); }
		return cond();
	}

	void Steer(Vector3 target, float seconds)
	{
		Vector3 s = Commands.ScreenPoint("HUD/Controller/Joystick/Stick").Value;
		Vector3 d = target - Main.transform.position;
		Vector2 dir = new Vector2(d.x, d.z).normalized * 60f;
		Play("down " + F(s.x) + " " + F(s.y), "move " + F(s.x + dir.x) + " " + F(s.y + dir.y), "wait " + F(seconds), "up");
	}

	/// <summary>Where to steer for a target so that the run passes beside the cones on the way, not into them.</summary>
	static Vector3 AroundCones(Vector3 target)
	{
		Vector3 pos = Main.transform.position, dir = target - pos;
		dir.y = 0f;
		float dist = dir.magnitude;
		if (dist < 0.01f) return target;
		dir /= dist;
		foreach (Cone c in UnityEngine.Object.FindObjectsOfType(typeof(Cone)).Cast<Cone>())
		{
			Vector3 rel = c.transform.position - pos;
			rel.y = 0f;
			float along = Vector3.Dot(rel, dir);
			Vector3 side = rel - dir * along;
			if (along > 0f && along < Mathf.Min(dist, 8f) && side.magnitude < 4f)
				return pos + dir * along - (side.magnitude > 0.01f ? side.normalized : new Vector3(-dir.z, 0f, dir.x)) * 5f;
		}
		return target;
	}

	void JumpShot() { Play("hold HUD/Controller/Right Button " + F(AnimationManager.i.perfectShotTime)); }

	/// <summary>Presses shoot to dunk, then stops the dunk bar (a tap off the controller) as it crosses the middle.</summary>
	void Dunk()
	{
		Play("tap HUD/Controller/Right Button");
		FloatingDunkBar bar = FloatingDunkBar.i;
		float last = float.MaxValue;
		for (int i = 0; i < 150; i++)
		{
			float d = Mathf.Abs(bar.barTransform.position.x - bar.targetBarTransform.position.x);
			if (d < 1f && d < last) break;
			last = d;
			Engine.Step();
		}
		Play("down 900 500", "up");
	}

	[Fact]
	public void AHotspotsGameOnALevelsLastMissionShowsChallengeCompleteThenTheLevelCompletedScreenWhoseDoneGoesToTheMissionsView()
	{
		// Level 2's last mission (index 5 of host/Data.cs's list): the dunk meter filled three times in a game.
		PlayerPrefsx.SetInt("FinishedTutorial", 1);
		PlayerPrefsx.SetInt("FinishedHotspotsTutorial", 1);
		PlayerPrefsx.SetInt("CurrentMission", 5);
		Scenes.Start();
		UnityEngine.Random.seed = 7;
		Assert.True(Until(() => Sees("screen 3D Menus/Main"), 30f), "main menu");
		Mission mission = MissionManager.i.CurrentMission;
		Assert.Equal(2, MissionManager.i.CurrentLevel);
		Assert.Equal(3, MissionManager.i.CurrentSublevel);
		Assert.Equal(ChallengeEvent.FullDunkPower, mission.targetEvent);

		Play("wait 1", "tap 3D Menus/Main/Single Player", "wait 1", "tap Menus/Arcade/Hotspots", "wait 1", "tap Menus/Hotspots/Play");
		Assert.True(Until(() => CourtManager.i.GameOn, 30f), "hotspots on " + Look());
		BallRack rack = BallRacks.i.hotspotRack;
		// Shots from the hotspots and dunks until the mission completes. Filling the meter takes about seven made
		// shots in Hotspots; after each made jump shot the test fills the rest, so each fill brings a dunk round.
		bool fill = false;
		Action<Player, Ball, int, ShotType> onScore = (p, b, pts, t) => fill |= p == Main && pts > 0 && t == ShotType.Normal;
		CourtManager.scoreEvent += onScore;
		try
		{
			Until(() =>
			{
				if (Text("Menus/Missions/Full/Header", "CHALLENGE COMPLETE") || !CourtManager.i.GameOn) return true;
				if (fill && Main.DunkPower < 1f) { Main.IncreaseDunkPower(1f); fill = false; return false; }
				Hotspot spot = UnityEngine.Object.FindObjectsOfType(typeof(Hotspot)).Cast<Hotspot>().OrderBy(h => Flat(h.transform.position - Main.transform.position)).FirstOrDefault();
				if (Main.HoldingBall == null) Steer(AroundCones(rack.transform.position), 0.15f);
				else if (Main.DunkPower >= 1f) { if (Main.CanDunk(false)) { Dunk(); Play("wait 1"); } else Steer(Main.TargetBasket.transform.position, 0.1f); }
				else if (spot != null && Flat(spot.transform.position - Main.transform.position) > 2f) Steer(AroundCones(spot.transform.position), Mathf.Min(0.15f, Flat(spot.transform.position - Main.transform.position) / 40f));
				else { JumpShot(); Play("wait 1"); }
				return false;
			}, 120f);
		}
		finally { CourtManager.scoreEvent -= onScore; }
		string look = Look();
		m_Out.WriteLine(look);
		Assert.True(Text("Menus/Missions/Full/Header", "CHALLENGE COMPLETE"), "challenge complete in play:\n" + look);
		Assert.True(CourtManager.i.GameOn, "the game is still on");
		Assert.Contains("screen Menus/Missions", look);
		Assert.Contains("text Menus/Missions/Full/Mission = \"" + mission.description + "\"", look);
		Assert.Contains("text Menus/Missions/Full/Continue/Label", look);
		Assert.False(Sees("screen Mission Level Completed"));

		// Continue: the level-completed screen.
		// (The player lets the last dunk land first: a ball still in the air when Done quits scores into an ended game.)
		Play("wait 3", "tap Menus/Missions/Full/Continue");
		Assert.True(Until(() => Sees("screen Mission Level Completed"), 20f), "level completed " + Look());
		look = Look();
		m_Out.WriteLine(look);
		Assert.Contains("text Mission Level Completed/Title = \"Level Completed\"", look);

		// Done: back to the title, the camera at the missions view.
		Play("wait 0.5", "tap Mission Level Completed/Done");
		Transform view = Court.current.CameraView("Missions View");
		Assert.True(Until(() => TitleManager.i != null && TitleManager.i.gameObject.activeInHierarchy, 20f), "the title " + Look());
		Play("wait 2");
		Assert.False(Sees("screen Mission Level Completed"));
		// The title parks the camera on the missions view (one frame of the game camera's follow moves it a little
		// while the cleared player is still there): it is the nearest view.
		Vector3 cam = GameCamera.i.transform.position;
		Transform nearest = Court.current.cameraViewsTransform.Cast<Transform>().OrderBy(v => Vector3.Distance(v.position, cam)).First();
		Assert.True(nearest == view && Vector3.Distance(view.position, cam) < 8f, "camera at " + cam + " nearest " + nearest.name);
		Assert.Equal(0, PlayerPrefs.GetInt("ForceChallenge", 1));
		Assert.Equal(3, MissionManager.i.CurrentLevel);
		Assert.Equal(6, PlayerPrefsx.GetInt("CurrentMission", 0));	// the finished level is kept
		Assert.True(Engine.Exceptions == 0, "exceptions " + m_Log);
	}
}
