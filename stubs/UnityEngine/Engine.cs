// Stands in for the Unity engine: the player loop, scene loading and lifecycle messages. Engine is the one public driver that the start and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Takes the place of Unity's native player loop, so nothing runs by itself. The game advances
	/// only when Step or Run is called, and each frame passes FrameLength to Time.BeginFrame
	/// instead of measuring real elapsed time. Objects, coroutines, Invoke calls, delayed destroys,
	/// scenes and resources all sit in static collections, and Reset empties them between tests.
	/// </summary>
	public static class Engine
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Invocation> s_Invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly List<string> s_SceneOrder = new List<string>();
		static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static readonly Stack<List<Object>> s_Pending = new Stack<List<Object>>();
		static int s_Asset;
		static float s_FixedAccumulator;
		static string s_PendingLevel;

		/// <summary>The length of one frame, in unscaled seconds.</summary>
		public static float FrameLength = 1f / 60f;
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }
		/// <summary>How many exceptions the scripts threw (each is logged).</summary>
		public static int Exceptions { get; private set; }
		/// <summary>The last address handed to Application.OpenURL.</summary>
		public static string LastOpenedURL { get; internal set; }

		#region Scenes and assets
		/// <summary>Registers the builder of the scene of that name; Application.LoadLevel runs it.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			if (!s_Scenes.ContainsKey(name)) s_SceneOrder.Add(name);
			s_Scenes[name] = builder;
		}
		/// <summary>Loads a scene at once: destroys what isn't kept, builds the scene and wakes its objects.</summary>
		public static void LoadScene(string name)
		{
			s_PendingLevel = null;
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.parent == null && !go.m_KeepOnLoad && !go.m_IsAsset) DestroyNow(go);
			Action builder;
			if (!s_Scenes.TryGetValue(name, out builder)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			Application.s_LoadedLevelName = name;
			Time.s_LevelLoadTime = Time.time;
			using (Loading()) builder();
			int index = s_SceneOrder.IndexOf(name);
			foreach (MonoBehaviour mb in All<MonoBehaviour>(false)) Invoke(mb, "OnLevelWasLoaded", index, false);
		}
		internal static void RequestLevel(string name) { s_PendingLevel = name; }
		internal static int LevelIndex(string name) { return s_SceneOrder.IndexOf(name); }
		internal static string LevelName(int index) { return index >= 0 && index < s_SceneOrder.Count ? s_SceneOrder[index] : null; }

		/// <summary>Builds a prefab: objects made inside <paramref name="build"/> are assets, not in the scene, and wake only when instantiated.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			s_Asset++;
			try
			{
				GameObject go = new GameObject(name);
				if (build != null) build(go);
				return go;
			}
			finally { s_Asset--; }
		}
		internal static bool BuildingAsset { get { return s_Asset > 0; } }

		/// <summary>Makes an object loadable through Resources.Load(path).</summary>
		public static void RegisterResource(string path, Object asset) { s_Resources[path] = asset; }
		internal static Object LoadResource(string path)
		{
			Object o;
			return s_Resources.TryGetValue(path, out o) ? o : null;
		}

		/// <summary>While the returned scope is open, new objects wait to be woken (Awake, OnEnable) until it closes, as in a scene load.</summary>
		public static IDisposable Loading() { s_Pending.Push(new List<Object>()); return new LoadingScope(); }
		sealed class LoadingScope : IDisposable
		{
			bool m_Done;
			public void Dispose()
			{
				if (m_Done) return;
				m_Done = true;
				List<Component> wake = new List<Component>();
				foreach (Object o in s_Pending.Pop())
				{
					if (o is GameObject) wake.AddRange(((GameObject)o).m_Components);
					else wake.Add((Component)o);
				}
				foreach (Component c in wake)
					if (c is MonoBehaviour) Activate((MonoBehaviour)c);
			}
		}
		static bool Deferring(Object o)
		{
			if (s_Pending.Count == 0) return false;
			if (!s_Pending.Peek().Contains(o)) s_Pending.Peek().Add(o);
			return true;
		}

		/// <summary>Destroys every object, asset and pending call, and resets time and input (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray()) if (go.transform.parent == null && !go.m_Destroyed) DestroyNow(go);
			s_Objects.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_Destroys.Clear(); s_Resources.Clear();
			s_Pending.Clear();
			s_Asset = 0; s_FixedAccumulator = 0; s_PendingLevel = null;
			QuitRequested = false; Exceptions = 0; LastOpenedURL = null;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
			Physics.Reset();
			RenderSettings.Reset();
			AudioListener.Reset();
			RenderTexture.active = null;
		}
		#endregion

		#region Registry
		internal static void Register(GameObject go)
		{
			s_Objects.Add(go);
			if (!go.m_IsAsset) Deferring(go);
		}
		internal static IEnumerable<GameObject> AllGameObjects()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && !go.m_IsAsset) yield return go;
		}
		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (Component c in go.m_Components.ToArray())
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}
		static IEnumerable<T> All<T>(bool enabledOnly) where T : Component
		{
			foreach (Object o in FindAll(typeof(T)))
			{
				Behaviour b = o as Behaviour;
				if (enabledOnly && b != null && !b.m_Enabled) continue;
				yield return (T)o;
			}
		}
		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in SafeTypes(a))
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			throw new ArgumentException("No component type named " + name);
		}
		static Type[] SafeTypes(Assembly a)
		{
			try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, t => t != null); }
		}
		#endregion

		#region Lifecycle
		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject.m_IsAsset || Deferring(c)) return;
			if (c is MonoBehaviour) Activate((MonoBehaviour)c);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (mb.m_Destroyed || mb.gameObject == null || !mb.gameObject.activeInHierarchy) return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Invoke(mb, "Awake", null, false);
			}
			if (mb.m_Enabled && !mb.m_OnEnabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.m_OnEnabled = true;
				Invoke(mb, "OnEnable", null, false);
			}
		}
		static void Deactivate(MonoBehaviour mb)
		{
			if (!mb.m_OnEnabled) return;
			mb.m_OnEnabled = false;
			Invoke(mb, "OnDisable", null, false);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			bool defer = active && Deferring(go);
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				if (active) { if (!defer) Activate(mb); }
				else
				{
					Deactivate(mb);
					mb.StopAllCoroutines();
				}
			}
			foreach (Transform t in go.transform.m_Children.ToArray())
				if (t.gameObject.m_ActiveSelf) ActiveChanged(t.gameObject, active);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || s_Pending.Count > 0 && s_Pending.Peek().Contains(mb.gameObject)) return;
			if (b.m_Enabled) Activate(mb);
			else Deactivate(mb);
		}

		internal static void ScheduleDestroy(Object obj, float t) { s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
				go.m_Destroyed = true;
				if (go.transform.parent != null) go.transform.parent.m_Children.Remove(go.transform);
				s_Objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				DestroyComponent(comp);
				comp.gameObject.m_Components.Remove(comp);
				return;
			}
			obj.m_Destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Deactivate(mb);
				if (mb.m_Awoken) Invoke(mb, "OnDestroy", null, false);
				mb.StopAllCoroutines();
				CancelInvoke(mb, null);
			}
			c.OnEngineDestroyed();
			c.m_Destroyed = true;
		}
		#endregion

		#region Messages
		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (s_Methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethod) { m = mi; if (mi.GetParameters().Length == 0) break; }
			s_Methods[key] = m;
			return m;
		}

		/// <summary>Calls a message method by name on a script; a method returning IEnumerator is started as a coroutine.</summary>
		internal static bool Invoke(MonoBehaviour mb, string name, object arg, bool startCoroutines)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			object result = CallMethod(mb, m, arg);
			if (result is IEnumerator && (startCoroutines || name == "Start")) mb.StartCoroutine((IEnumerator)result);
			return true;
		}
		internal static object Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) { Debug.LogError("Coroutine '" + name + "' couldn't be started!"); return null; }
			return CallMethod(mb, m, arg);
		}
		static object CallMethod(MonoBehaviour mb, MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return null;
		}
		internal static void LogException(Exception e)
		{
			Exceptions++;
			Debug.LogException(e);
		}
		#endregion

		#region Coroutines and Invoke
		internal static void AddCoroutine(Coroutine c) { s_Coroutines.Add(c); }

		static void RunCoroutines(Coroutine.Wait phase)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (c.Ready(phase)) c.Advance();
			s_Coroutines.RemoveAll(c =>
			{
				if (c.m_Done || c.m_Owner.m_Destroyed) { c.m_Done = true; c.m_Owner.m_Coroutines.Remove(c); return true; }
				return false;
			});
		}

		sealed class Invocation { public MonoBehaviour target; public string name; public float time; public float rate; }

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			s_Invokes.Add(new Invocation { target = mb, name = name, time = Time.time + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			s_Invokes.RemoveAll(i => i.target == (object)mb && (name == null || i.name == name));
		}
		internal static bool IsInvoking(MonoBehaviour mb, string name)
		{
			return s_Invokes.Exists(i => i.target == (object)mb && (name == null || i.name == name));
		}
		static void RunInvokes()
		{
			foreach (Invocation i in s_Invokes.ToArray())
			{
				if (Time.time < i.time || !s_Invokes.Contains(i)) continue;
				if (i.target.m_Destroyed) { s_Invokes.Remove(i); continue; }
				if (i.rate > 0f) i.time += i.rate; else s_Invokes.Remove(i);
				Invoke(i.target, i.name, null, true);
			}
		}
		#endregion

		#region Loop
		/// <summary>Runs one frame of the player loop.</summary>
		public static void Step()
		{
			Time.BeginFrame(FrameLength);
			Input.BeginFrame();
			RunStarts();
			s_FixedAccumulator += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			// This loop drains the whole accumulator with no upper bound, so one long frame can
			// run many FixedUpdate and physics steps. Unity caps that catch-up with
			// Time.maximumDeltaTime.
			while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				s_FixedAccumulator -= Time.fixedDeltaTime;
				Time.s_InFixed = true;
				foreach (MonoBehaviour mb in All<MonoBehaviour>(true)) Invoke(mb, "FixedUpdate", null, false);
				Physics.Step(Time.fixedDeltaTime);
				RunCoroutines(Coroutine.Wait.Fixed);
				Time.s_InFixed = false;
			}
			foreach (MonoBehaviour mb in All<MonoBehaviour>(true)) if (mb.m_Started) Invoke(mb, "Update", null, false);
			RunCoroutines(Coroutine.Wait.Frame);
			RunInvokes();
			foreach (Component c in All<Component>(true)) if (!(c is MonoBehaviour)) c.EngineFrame();
			foreach (MonoBehaviour mb in All<MonoBehaviour>(true)) if (mb.m_Started) Invoke(mb, "LateUpdate", null, false);
			RunCoroutines(Coroutine.Wait.EndOfFrame);
			foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
				if (d.Value <= Time.time) { s_Destroys.Remove(d); DestroyNow(d.Key); }
			Input.EndFrame();
			if (s_PendingLevel != null) LoadScene(s_PendingLevel);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in All<MonoBehaviour>(true))
			{
				if (mb.m_Started || !mb.m_Awoken) continue;
				mb.m_Started = true;
				Invoke(mb, "Start", null, false);
			}
		}

		/// <summary>Runs the loop for that many seconds of unscaled time (or until the game quits).</summary>
		public static void Run(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameLength));
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}
		#endregion

		#region Input
		/// <summary>Puts a finger down at a screen point (pixels, origin bottom left).</summary>
		public static void TouchDown(float x, float y) { Input.FeedTouchDown(new Vector2(x, y)); }
		/// <summary>Moves the finger that is down.</summary>
		public static void TouchMove(float x, float y) { Input.FeedTouchMove(new Vector2(x, y)); }
		/// <summary>Lifts the finger.</summary>
		public static void TouchUp() { Input.FeedTouchUp(); }
		/// <summary>Presses a key for the next frame only.</summary>
		public static void KeyPress(KeyCode key) { Input.FeedKey(key, true, true); }
		/// <summary>Holds a key down, or lets it go.</summary>
		public static void SetKey(KeyCode key, bool down) { Input.FeedKey(key, down, false); }
		/// <summary>Sets a virtual axis such as "Horizontal".</summary>
		public static void SetAxis(string axis, float value) { Input.FeedAxis(axis, value); }
		#endregion
	}
}
