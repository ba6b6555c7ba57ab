// Stands in for the Unity engine: Resources, serving what the start registered through Engine.RegisterResource.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadResource(path); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Engine.LoadResource(path);
			return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static void UnloadUnusedAssets() { }
	}
}
