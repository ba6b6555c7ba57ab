// The start: small helpers that the scene builders use to make objects, screens, buttons and blank assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// Object-making helpers for the scene builders, and <see cref="Fill"/>, the one reflective helper that
	/// gives a game component's still-empty inspector references blank placeholder objects.
	/// </summary>
	public static class Kit
	{
		#region Layers and places
		public const int DefaultLayer = 0, IgnoreRaycastLayer = 2, UILayer = 5, PlayerLayer = 8, FloorLayer = 10,
			FenceLayer = 22, ControllerLayer = 28, ScratchLayer = 31, Menu3DLayer = 30;
		/// <summary>Where the UI camera (tag UICamera) looks: UI objects are laid out in a grid around this point.</summary>
		public static readonly Vector3 UIOrigin = new Vector3(0f, 1000f, 0f);
		/// <summary>Where the controller camera (tag ControllerCamera) looks.</summary>
		public static readonly Vector3 ControllerOrigin = new Vector3(0f, 2000f, 0f);
		public const float UIOrthoSize = 5f;

		static readonly Dictionary<string, GameObject> s_Paths = new Dictionary<string, GameObject>();
		static readonly Dictionary<int, int> s_Cells = new Dictionary<int, int>();
		static readonly List<GameObject> s_Roots = new List<GameObject>();
		static int s_InPrefab;

		/// <summary>Forgets the paths, roots and grid cells of the last scene; each builder calls it first.</summary>
		public static void BeginScene()
		{
			s_Paths.Clear();
			s_Cells.Clear();
			s_Roots.Clear();
		}

		/// <summary>Fills (<see cref="Fill"/>) every object this scene build made; each builder calls it last.</summary>
		public static void FillScene(params string[] skip)
		{
			foreach (GameObject go in s_Roots.ToArray()) if (go) Fill(go, skip);
			// Screens are saved hidden: their renderers start off (Show turns them on).
			foreach (GameObject go in s_Roots.ToArray())
				if (go)
					foreach (MonoBehaviour screen in go.GetComponentsInChildren<MonoBehaviour>(true))
						if (screen is UIScreen || screen is EndGameScreen)
							foreach (Renderer r in screen.GetComponentsInChildren<Renderer>(true)) r.enabled = false;
		}

		/// <summary>A prefab (an asset, woken only when instantiated), filled like the scene.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			s_InPrefab++;
			try { return Engine.Prefab(name, go => { build(go); Fill(go); }); }
			finally { s_InPrefab--; }
		}
		#endregion

		#region Objects
		/// <summary>A new object, under parent if given, on the parent's layer.</summary>
		public static GameObject Go(string name, Transform parent = null, params Type[] components)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				go.transform.parent = parent;
				go.transform.localPosition = Vector3.zero;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localScale = Vector3.one;
				go.layer = parent.gameObject.layer;
			}
			else if (s_InPrefab == 0) s_Roots.Add(go);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		/// <summary>The object at a '/' path made in this scene build, made (with its parents) when missing.</summary>
		public static GameObject Path(string path)
		{
			GameObject go;
			if (s_Paths.TryGetValue(path, out go) && go) return go;
			int slash = path.LastIndexOf('/');
			Transform parent = slash < 0 ? null : Path(path.Substring(0, slash)).transform;
			go = Go(slash < 0 ? path : path.Substring(slash + 1), parent);
			s_Paths[path] = go;
			return go;
		}

		/// <summary>Adds a component to the object at path (made when missing).</summary>
		public static T Add<T>(string path) where T : Component { return Get<T>(Path(path)); }

		/// <summary>The object's component of that type, added when it has none.</summary>
		public static T Get<T>(GameObject go) where T : Component
		{
			T c = go.GetComponent<T>();
			return c != null ? c : go.AddComponent<T>();
		}

		/// <summary>A child at a local position, with a blank renderer if asked.</summary>
		public static Transform Child(Transform parent, string name, Vector3 localPosition, bool withRenderer = false)
		{
			GameObject go = Go(name, parent);
			go.transform.localPosition = localPosition;
			if (withRenderer) Renderer(go);
			return go.transform;
		}
		public static Transform Child(Transform parent, string name) { return Child(parent, name, Vector3.zero, false); }

		/// <summary>Makes sure of a renderer with a blank material.</summary>
		public static Renderer Renderer(GameObject go)
		{
			Renderer r = go.GetComponent<Renderer>();
			if (r == null) { r = go.AddComponent<MeshRenderer>(); r.sharedMaterial = Material(); }
			return r;
		}

		/// <summary>A text under parent.</summary>
		public static CCText Text(Transform parent, string name, string text = "")
		{
			GameObject go = Go(name, parent);
			Renderer(go);
			CCText t = go.AddComponent<CCText>();
			t.Text = text;
			return t;
		}

		/// <summary>A solid or trigger box on a layer.</summary>
		public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
		{
			BoxCollider b = Get<BoxCollider>(go);
			b.size = size;
			b.isTrigger = trigger;
			return b;
		}

		/// <summary>Puts a UI object in the next free cell of the grid in front of the camera of its layer.</summary>
		public static void Place(Transform t)
		{
			int layer = t.gameObject.layer;
			int n;
			s_Cells.TryGetValue(layer, out n);
			s_Cells[layer] = n + 1;
			Vector3 origin = layer == ControllerLayer ? ControllerOrigin : UIOrigin;
			const int columns = 26;
			t.position = origin + new Vector3(-7.5f + (n % columns) * 0.6f, 4.4f - (n / columns) * 0.6f, 0f);
		}
		#endregion

		#region UI
		/// <summary>A screen (UIScreen or subclass) at a path, on the UI layer.</summary>
		public static T Screen<T>(string path, int layer = UILayer) where T : UIScreen
		{
			GameObject go = Path(path);
			SetLayer(go.transform.root, layer);
			return Get<T>(go);
		}

		/// <summary>A button under parent: a blank renderer and a box collider on the parent's layer, placed in the grid,
		/// sending messageName to target when pressed and released.</summary>
		public static T Button<T>(Transform parent, string name, GameObject target, string messageName) where T : UIButton
		{
			GameObject go = Go(name, parent);
			Renderer(go);
			Box(go, new Vector3(0.5f, 0.5f, 0.5f));
			Place(go.transform);
			T b = go.AddComponent<T>();
			b.target = target;
			b.messageName = messageName ?? "";
			b.textures = new Texture2D[0];
			b.colors = new Color[0];
			return b;
		}
		public static UIButton Button(Transform parent, string name, GameObject target, string messageName)
		{
			return Button<UIButton>(parent, name, target, messageName);
		}

		public static void SetLayer(Transform t, int layer)
		{
			t.gameObject.layer = layer;
			foreach (Transform c in t) SetLayer(c, layer);
		}
		#endregion

		#region Blank assets
		public static Texture2D Texture(int size = 4) { return new Texture2D(size, size); }

		public static Material Material()
		{
			Material m = new Material(Shader.Find("Diffuse"));
			m.color = Color.white;
			m.mainTexture = Texture();
			return m;
		}
		public static AudioClip Clip(string name, float seconds = 1f) { return AudioClip.CreateBlank(name, seconds); }
		public static AudioClip[] Clips(string name, int n)
		{
			AudioClip[] a = new AudioClip[n];
			for (int i = 0; i < n; i++) a[i] = Clip(name + i);
			return a;
		}
		public static Texture2D[] Textures(int n)
		{
			Texture2D[] a = new Texture2D[n];
			for (int i = 0; i < n; i++) a[i] = Texture();
			return a;
		}
		#endregion

		#region Fill
		static readonly Assembly s_Game = typeof(SingletonScript<>).Assembly;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>
		/// Gives every game component under root (inactive ones too) blank placeholders for the inspector references that
		/// are still empty: a child object (with a blank renderer) for a GameObject, Transform or Renderer; a blank
		/// material, texture, clip or empty curve; a child text for a CCText; an empty array or list (two blank clips for a
		/// clip array); a fresh instance of a
		/// serializable class; a child with the component for engine and plug-in components and for buttons and screens;
		/// the scene's own instance for a manager (SingletonScript). Unity gives empty strings, so null strings become "".
		/// Fields listed in skip ("Type.field" or "field") are left alone, as are fields hidden from the inspector.
		/// </summary>
		public static void Fill(GameObject root, params string[] skip)
		{
			Queue<Component> queue = new Queue<Component>(root.GetComponentsInChildren<Component>(true));
			HashSet<string> skipSet = new HashSet<string>(skip);
			skipSet.Add("target");
			while (queue.Count > 0)
			{
				Component c = queue.Dequeue();
				if (c == null || c.GetType().Assembly != s_Game) continue;
				FillObject(c, c.transform, queue, skipSet, 0);
			}
		}

		static void FillObject(object o, Transform owner, Queue<Component> queue, HashSet<string> skip, int depth)
		{
			for (Type t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(SingletonScript<>)) break;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
					if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) continue;
					if (f.GetCustomAttributes(typeof(HideInInspector), true).Length > 0) continue;
					if (skip.Contains(f.Name) || skip.Contains(t.Name + "." + f.Name)) continue;
					object v = f.GetValue(o);
					if (v != null && !(v is AudioClip[] && ((AudioClip[])v).Length == 0)) continue;
					v = Make(f.FieldType, f.Name, owner, queue, skip, depth);
					if (v != null) f.SetValue(o, v);
				}
			}
		}

		static object Make(Type type, string name, Transform owner, Queue<Component> queue, HashSet<string> skip, int depth)
		{
			if (type == typeof(string)) return "";
			// Clip lists are picked from at random (clips[Random.Range(0, n)]), so they get two blank clips.
			if (type == typeof(AudioClip[])) return Clips(name, 2);
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
			if (type == typeof(GameObject)) return Child(owner, name, Vector3.zero, true).gameObject;
			if (type == typeof(Transform)) return Child(owner, name, Vector3.zero, true);
			if (type == typeof(Material)) return Material();
			if (type == typeof(Texture) || type == typeof(Texture2D)) return Texture();
			if (type == typeof(AudioClip)) return Clip(name);
			if (type == typeof(AnimationClip)) return AnimationClip.CreateBlank(name, 1f);
			if (type == typeof(AnimationCurve)) return new AnimationCurve();
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type == typeof(Renderer) || type == typeof(MeshRenderer)) return Renderer(Child(owner, name).gameObject);
				if (type == typeof(Camera) || type.IsAbstract && type != typeof(Collider)) return null;
				if (type == typeof(Collider) || typeof(Collider).IsAssignableFrom(type))
				{
					GameObject cgo = Child(owner, name).gameObject;
					cgo.layer = IgnoreRaycastLayer;
					Collider col = (Collider)cgo.AddComponent(type == typeof(Collider) ? typeof(BoxCollider) : type);
					col.isTrigger = true;
					return col;
				}
				if (type.Assembly != s_Game)
				{
					GameObject go = Child(owner, name).gameObject;
					if (typeof(Renderer).IsAssignableFrom(type)) return Renderer(go);
					if (type == typeof(CCText)) Renderer(go);
					return go.AddComponent(type);
				}
				if (IsSingleton(type)) return UnityEngine.Object.FindObjectOfType(type);
				if (typeof(UIButton).IsAssignableFrom(type) || typeof(UIScreen).IsAssignableFrom(type) || s_Makeable.Contains(type.Name))
				{
					GameObject go = Child(owner, name).gameObject;
					Renderer(go);
					if (typeof(UIButton).IsAssignableFrom(type)) { Box(go, new Vector3(0.5f, 0.5f, 0.5f)); Place(go.transform); }
					Component c = go.AddComponent(type);
					queue.Enqueue(c);
					return c;
				}
				return null;
			}
			if (depth < 3 && type.IsClass && !type.IsAbstract && type.Assembly == s_Game && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object o = Activator.CreateInstance(type);
				FillObject(o, owner, queue, skip, depth + 1);
				return o;
			}
			return null;
		}

		/// <summary>Game components that the filler may make as a child when a field of that type is empty.</summary>
		static readonly HashSet<string> s_Makeable = new HashSet<string> { "Spinner", "AbsoluteSpinner", "BallRack", "FadeColor", "InteractiveCloth" };

		static bool IsSingleton(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(SingletonScript<>)) return true;
			return false;
		}
		#endregion
	}
}
