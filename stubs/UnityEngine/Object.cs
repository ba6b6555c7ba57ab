// Stands in for the Unity engine: Object (identity, destruction, instantiation, lookups).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		readonly int m_InstanceId = ++s_NextId;
		internal bool m_Destroyed;
		string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		/// <summary>
		/// Only stored in this stub, unlike Unity, which uses these flags to hide objects from the
		/// editor and keep them out of saved scenes.
		/// </summary>
		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return m_InstanceId; }

		public override bool Equals(object o) { return this == (o as Object) && (o == null || o is Object); }
		public override int GetHashCode() { return m_InstanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		#region Destruction
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored here, so anything can be destroyed, while Unity refuses
		/// to destroy an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			Engine.DestroyNow(obj);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.m_KeepOnLoad = true;
		}
		#endregion

		#region Lookups
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindAll(type)) return o;
			return null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			return new List<Object>(Engine.FindAll(type)).ToArray();
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Engine.FindAll(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}
		#endregion

		#region Instantiate
		public static Object Instantiate(Object original) { return Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, (Vector3?)position, (Quaternion?)rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp != null) go = comp.gameObject;
			if (go == null)
			{
				// A plain asset (material, texture...): a field-by-field copy.
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				ObjectCopier.CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone;
			using (Engine.Loading())
			{
				clone = ObjectCopier.CopyHierarchy(go, map);
				clone.name = go.name + "(Clone)";
				if (position.HasValue) clone.transform.position = position.Value;
				if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			}
			return comp != null ? map[comp] : clone;
		}
		#endregion
	}

	/// <summary>Copies a GameObject hierarchy, its components and their fields, remapping references inside the copy.</summary>
	internal static class ObjectCopier
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;

		internal static GameObject CopyHierarchy(GameObject src, Dictionary<Object, Object> map)
		{
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyObjects(src, null, map, pairs);
			foreach (KeyValuePair<Component, Component> p in pairs)
				CopyFields(p.Key, p.Value, map);
			foreach (KeyValuePair<Component, Component> p in pairs)
				p.Value.OnEngineCopied();
			return root;
		}

		static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name);
			map[src] = dst;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.m_ActiveSelf = src.m_ActiveSelf;
			Transform st = src.transform, dt = dst.transform;
			map[st] = dt;
			if (parent != null) dt.SetParentRaw(parent);
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.AttachComponent(copy);
				if (c is Behaviour) ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in st.m_Children.ToArray())
				CopyObjects(child.gameObject, dt, map, pairs);
			return dst;
		}

		static bool IsBookkeeping(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(GameObject);
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object) && !IsBookkeeping(t); t = t.BaseType)
			{
				// Only fields Unity would serialize are copied for types in the game's script
				// assembly, but every writable field is copied for types from other assemblies. A
				// private, unserialized field of such a script therefore keeps its value in the
				// clone, while Unity's Instantiate leaves it at its default.
				bool all = t.Assembly.GetName().Name != "Assembly-CSharp";
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					if (!all && !IsSerialized(f)) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, all, 0));
				}
			}
		}

		/// <summary>Gives a new script's serialized fields the values Unity's serializer gives them: empty strings, arrays and lists, and new instances of serializable classes.</summary>
		internal static void InitSerialized(object obj, int depth)
		{
			for (Type t = obj.GetType(); t != null && t != typeof(object) && !IsBookkeeping(t); t = t.BaseType)
			{
				if (t.Assembly == s_EngineAssembly) return;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral || !IsSerialized(f) || f.GetValue(obj) != null) continue;
					Type ft = f.FieldType;
					object v = null;
					if (ft == typeof(string)) v = "";
					else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
					else if (!typeof(Object).IsAssignableFrom(ft) && !ft.IsValueType && depth < 4 && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					{
						v = Activator.CreateInstance(ft, true);
						InitSerialized(v, depth + 1);
					}
					if (v != null) f.SetValue(obj, v);
				}
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsNotSerialized) return false;
			if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) return false;
			return IsSerializableType(f.FieldType);
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
			// Any type marked serializable passes here, Dictionary included, while Unity's
			// serializer does not serialize dictionaries.
			return t.IsSerializable || t.Assembly == s_EngineAssembly;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, bool all, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || depth > 8) return v;
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, all, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v, copy = (IList)Activator.CreateInstance(t);
				foreach (object e in src) copy.Add(CopyValue(e, map, all, depth + 1));
				return copy;
			}
			if (t.IsValueType) return v;
			if (t.IsSerializable || t.Assembly == s_EngineAssembly)
			{
				if (t.GetConstructor(Type.EmptyTypes) == null && t.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
					return v;
				object copy = Activator.CreateInstance(t, true);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(Fields))
						if (!f.IsLiteral && !typeof(Delegate).IsAssignableFrom(f.FieldType))
							f.SetValue(copy, CopyValue(f.GetValue(v), map, all, depth + 1));
				return copy;
			}
			return v;
		}
	}
}
