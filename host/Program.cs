// The start: registers the scene builders, loads the intro scene and plays the commands read from standard input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace GameHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			// A player runs in real time, so two copies of the game on this machine (a multiplayer match) keep in step.
			Commands.RealTime = true;
			Scenes.Start(Scenes.Intro);
			string line;
			while (!Engine.QuitRequested && (line = Console.In.ReadLine()) != null)
			{
				try { Commands.Run(line, Console.Out); }
				catch (Exception e) { Console.Out.WriteLine("! " + e.GetType().Name + ": " + e.Message); }
			}
			Console.Out.Flush();
			if (Engine.Exceptions > 0) Console.Error.WriteLine("exceptions: " + Engine.Exceptions);
			return 0;
		}
	}

	/// <summary>
	/// The commands of the start, one a line: <c>wait SECONDS</c> · <c>tap PATH</c> · <c>hold PATH SECONDS</c> ·
	/// <c>down X Y</c> / <c>move X Y</c> / <c>up</c> · <c>walkto PATH SECONDS</c> · <c>key NAME</c> · <c>look</c>. Tests
	/// call <see cref="Run"/> too.
	/// </summary>
	public static class Commands
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		/// <summary>
		/// When true (the start sets it), every frame a command runs takes Engine.FrameLength of wall time, so the
		/// game's clock keeps to the real one. Tests that call <see cref="Run"/> in-process leave it false and run
		/// unpaced, as fast as the machine goes.
		/// </summary>
		public static bool RealTime;

		static readonly Stopwatch s_Clock = new Stopwatch();
		static double s_NextFrame;

		/// <summary>One frame of the loop; paced to wall time when <see cref="RealTime"/> is on.</summary>
		static void Step()
		{
			Engine.Step();
			if (!RealTime) return;
			if (!s_Clock.IsRunning) { s_Clock.Start(); s_NextFrame = 0.0; }
			s_NextFrame += Engine.FrameLength;
			double now = s_Clock.Elapsed.TotalSeconds;
			// A machine too slow for the frame rate (or a pause between commands) is not made up for in a rush later.
			if (now - s_NextFrame > 0.25) s_NextFrame = now;
			else if (s_NextFrame > now) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(s_NextFrame - now));
		}

		/// <summary>Runs the loop for that many seconds, like Engine.Run, a paced frame at a time.</summary>
		static void RunFor(float seconds)
		{
			int frames = Frames(seconds);
			for (int i = 0; i < frames && !Engine.QuitRequested; i++) Step();
		}

		/// <summary>How many frames that many seconds take; at least one.</summary>
		static int Frames(float seconds) { return Mathf.Max(1, Mathf.RoundToInt(seconds / Engine.FrameLength)); }

		/// <summary>Splits "PATH SECONDS" (a path may hold spaces) into the path and the seconds.</summary>
		static string PathAndSeconds(string rest, out float seconds)
		{
			int last = rest.LastIndexOf(' ');
			seconds = float.Parse(rest.Substring(last + 1), Inv);
			return rest.Substring(0, last).Trim();
		}

		/// <summary>Plays one command line; unknown commands and missing objects are reported on output.</summary>
		public static void Run(string line, TextWriter output)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) return;
			int sp = line.IndexOf(' ');
			string cmd = sp < 0 ? line : line.Substring(0, sp);
			string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			switch (cmd)
			{
			case "wait": RunFor(float.Parse(rest, Inv)); break;
			case "tap": Press(rest, 0f, output); break;
			case "hold": { float seconds; string path = PathAndSeconds(rest, out seconds); Press(path, seconds, output); break; }
			case "down": { float[] p = Numbers(rest); LiftFinger(); Engine.TouchDown(p[0], p[1]); Step(); break; }
			case "move": { float[] p = Numbers(rest); Engine.TouchMove(p[0], p[1]); Step(); break; }
			case "up": Release(); break;
			case "walkto": { float seconds; string path = PathAndSeconds(rest, out seconds); WalkTo(path, seconds, output); break; }
			case "key": Engine.KeyPress((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); Step(); Step(); break;
			case "look": Look(output); break;
			default: output.WriteLine("? unknown command: " + line); break;
			}
		}

		/// <summary>The engine stand-in has one finger: a finger still down (a held joystick) is lifted first.</summary>
		static void LiftFinger()
		{
			if (Input.touchCount == 0 || !Inputx.InputDown()) return;
			Release();
		}

		/// <summary>Lets go and steps two frames, as the joystick looks for a new touch two frames after a release.</summary>
		static void Release()
		{
			Engine.TouchUp();
			Step();
			Step();
		}

		/// <summary>
		/// Holds the joystick for that many seconds, each frame pushing the main player towards the object at path (as a
		/// player steers for a marker he sees) and leaving the stick centred once within a metre or while nothing is there.
		/// </summary>
		static void WalkTo(string path, float seconds, TextWriter output)
		{
			Vector3? stick = ScreenPoint("HUD/Controller/Joystick/Stick");
			if (!stick.HasValue || !SingletonScript<PlayerManager>.Exists()) { output.WriteLine("? no joystick or player to walk with"); return; }
			LiftFinger();
			Engine.TouchDown(stick.Value.x, stick.Value.y);
			Step();
			int frames = Frames(seconds);
			for (int i = 0; i < frames && !Engine.QuitRequested; i++)
			{
				GameObject target = GameObject.Find(path);
				Player player = PlayerManager.i.MainPlayer;
				Vector3 d = target != null && player != null ? target.transform.position - player.transform.position : Vector3.zero;
				Vector2 push = new Vector2(d.x, d.z);
				push = push.magnitude > 1f ? push.normalized * 60f : Vector2.zero;
				Engine.TouchMove(stick.Value.x + push.x, stick.Value.y + push.y);
				Step();
			}
			LiftFinger();
		}

		static float[] Numbers(string s)
		{
			string[] parts = s.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			return Array.ConvertAll(parts, x => float.Parse(x, Inv));
		}

		/// <summary>Presses the object at path for that many seconds (a tap when 0) and lets go.</summary>
		public static bool Press(string path, float seconds, TextWriter output)
		{
			Vector3? p = ScreenPoint(path);
			if (!p.HasValue) { if (output != null) output.WriteLine("? nothing to tap at " + path); return false; }
			LiftFinger();
			Engine.TouchDown(p.Value.x, p.Value.y);
			Step();
			Step();
			if (seconds > 0f) RunFor(seconds);
			Release();
			return true;
		}

		/// <summary>The screen point of the object at path, through the camera that sees it; null when nothing is there.</summary>
		public static Vector3? ScreenPoint(string path)
		{
			GameObject go = GameObject.Find(path);
			if (go == null) return null;
			Camera cam = CameraFor(go);
			if (cam == null) return null;
			Vector3 centre = go.transform.position;
			Collider col = go.GetComponent<Collider>();
			Renderer r = go.GetComponent<Renderer>();
			if (col != null) centre = col.bounds.center;
			else if (r != null) centre = r.bounds.center;
			return cam.WorldToScreenPoint(centre);
		}

		/// <summary>The camera a button raycasts through, else the camera for its layer.</summary>
		public static Camera CameraFor(GameObject go)
		{
			UIButton b = go.GetComponent<UIButton>();
			if (b != null && b.RaycastCamera != null) return b.RaycastCamera;
			string tag = go.layer == Kit.Menu3DLayer ? "MainCamera" : go.layer == Kit.ControllerLayer ? "ControllerCamera" : go.layer == Kit.UILayer ? "UICamera" : "MainCamera";
			GameObject camGo = GameObject.FindWithTag(tag);
			return camGo != null && camGo.GetComponent<Camera>() != null ? camGo.GetComponent<Camera>() : Camera.main;
		}

		/// <summary>Prints the visible screens and every visible text (active, renderer on) with its path.</summary>
		public static void Look(TextWriter output)
		{
			foreach (string s in VisibleScreens()) output.WriteLine("screen " + s);
			foreach (KeyValuePair<string, string> t in VisibleTexts()) output.WriteLine("text " + t.Key + " = \"" + t.Value.Replace("\n", "\\n") + "\"");
			output.Flush();
		}

		public static List<string> VisibleScreens()
		{
			List<string> list = new List<string>();
			foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UIScreen)))
				if (((UIScreen)o).Visible) list.Add(PathOf(((UIScreen)o).transform));
			return list;
		}

		public static List<KeyValuePair<string, string>> VisibleTexts()
		{
			List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
			foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(CCText)))
			{
				CCText t = (CCText)o;
				Renderer r = t.GetComponent<Renderer>();
				if (r != null && !r.enabled) continue;
				list.Add(new KeyValuePair<string, string>(PathOf(t.transform), t.Text));
			}
			return list;
		}

		public static string PathOf(Transform t)
		{
			string p = t.name;
			for (Transform q = t.parent; q != null; q = q.parent) p = q.name + "/" + p;
			return p;
		}
	}
}
