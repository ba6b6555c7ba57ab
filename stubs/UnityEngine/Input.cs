// Stands in for the Unity engine: Input (touches, mouse, keys, axes), fed through Engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public float deltaTime { get; internal set; }
		public int tapCount { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		Mouse0 = 323, Mouse1, Mouse2,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9
	}

	public static class Input
	{
		// What the driver fed since the last frame.
		static bool s_FedDown, s_FedUp, s_FingerDown;
		static Vector2 s_FedPosition;
		static readonly List<KeyValuePair<KeyCode, bool>> s_FedKeys = new List<KeyValuePair<KeyCode, bool>>();
		static readonly List<KeyCode> s_ReleaseNext = new List<KeyCode>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

		// This frame's state.
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];
		static Vector2 s_LastPosition;
		static TouchPhase s_Phase;
		static bool s_Active;

		public static bool multiTouchEnabled = true;
		public static bool simulateMouseWithTouches = true;
		/// <summary>
		/// Fixed here; Unity reads the device accelerometer.
		/// </summary>
		public static Vector3 acceleration { get { return new Vector3(0f, 0f, -1f); } }

		#region Feeding
		internal static void FeedTouchDown(Vector2 p) { s_FedDown = true; s_FingerDown = true; s_FedPosition = p; }
		internal static void FeedTouchMove(Vector2 p) { s_FedPosition = p; }
		internal static void FeedTouchUp() { if (s_FingerDown || (s_Active && s_Phase != TouchPhase.Ended)) s_FedUp = true; s_FingerDown = false; }
		internal static void FeedKey(KeyCode key, bool down, bool oneFrame) { s_FedKeys.Add(new KeyValuePair<KeyCode, bool>(key, down)); if (oneFrame) s_ReleaseNext.Add(key); }
		internal static void FeedAxis(string axis, float value) { s_Axes[axis] = value; }

		internal static void BeginFrame()
		{
			s_Down.Clear(); s_Up.Clear();
			foreach (KeyValuePair<KeyCode, bool> k in s_FedKeys)
			{
				if (k.Value) { if (s_Held.Add(k.Key)) s_Down.Add(k.Key); }
				else if (s_Held.Remove(k.Key)) s_Up.Add(k.Key);
			}
			s_FedKeys.Clear();

			if (s_Active && s_Phase == TouchPhase.Ended) s_Active = false;
			Vector2 last = s_LastPosition;
			if (!s_Active)
			{
				if (s_FedDown) { s_Active = true; s_Phase = TouchPhase.Began; last = s_FedPosition; s_FedDown = false; }
			}
			else if (s_FedUp || s_FedDown) { s_Phase = TouchPhase.Ended; s_FedUp = false; } // a new finger down ends the touch first
			else s_Phase = s_FedPosition != s_LastPosition ? TouchPhase.Moved : TouchPhase.Stationary;
			if (s_Active)
			{
				Touch t = new Touch();
				t.position = s_FedPosition;
				t.deltaPosition = s_FedPosition - last;
				t.deltaTime = Time.unscaledDeltaTime;
				// One touch at most, tapCount always 1 and fingerId 0; Unity reports every finger
				// and counts taps.
				t.tapCount = 1;
				t.phase = s_Phase;
				s_Touches = new Touch[] { t };
				s_LastPosition = s_FedPosition;
			}
			else s_Touches = new Touch[0];
		}

		internal static void EndFrame()
		{
			foreach (KeyCode k in s_ReleaseNext) s_FedKeys.Add(new KeyValuePair<KeyCode, bool>(k, false));
			s_ReleaseNext.Clear();
		}

		internal static void Reset()
		{
			s_FedDown = s_FedUp = s_FingerDown = s_Active = false;
			s_FedKeys.Clear(); s_ReleaseNext.Clear(); s_Axes.Clear(); s_Held.Clear(); s_Down.Clear(); s_Up.Clear();
			s_Touches = new Touch[0];
		}
		#endregion

		#region Touches and mouse
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }

		public static Vector3 mousePosition { get { return s_Active ? (Vector3)s_FedPosition : (Vector3)s_LastPosition; } }
		/// <summary>
		/// Buttons 1 and 2 always read false here; Unity reads them from the mouse.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_Active && s_Phase != TouchPhase.Ended; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Active && s_Phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Active && s_Phase == TouchPhase.Ended; }
		#endregion

		#region Keys and axes
		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyFor(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFor(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyFor(name)); }
		public static bool anyKey { get { return s_Held.Count > 0 || GetMouseButton(0); } }
		public static bool anyKeyDown { get { return s_Down.Count > 0 || GetMouseButtonDown(0); } }

		static KeyCode KeyFor(string name)
		{
			switch (name.ToLowerInvariant())
			{
				case "space": return KeyCode.Space;
				case "escape": return KeyCode.Escape;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "return": return KeyCode.Return;
			}
			KeyCode k;
			// Unknown names give KeyCode.None, so false; Unity throws ArgumentException.
			return System.Enum.TryParse(name, true, out k) ? k : KeyCode.None;
		}

		/// <summary>A fed axis value, else the arrow keys and WASD for "Horizontal" and "Vertical".</summary>
		public static float GetAxis(string axisName)
		{
			float v;
			if (s_Axes.TryGetValue(axisName, out v)) return v;
			if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
			if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
			// Unset axes read 0 here; Unity throws ArgumentException.
			return 0f;
		}
		/// <summary>
		/// No smoothing on either here; in Unity only GetAxisRaw is unsmoothed.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0f; }
		/// <summary>
		/// Always false here; Unity is true in the frame a virtual button is pressed.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return false; }
		#endregion
	}
}
