// Stands in for the Unity engine: Shader (a name; Find always answers, with one Shader per name).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		Shader() { }
		Shader(string name) { this.name = name; }

		/// <summary>The shader of that name; the same object for the same name, never null.</summary>
		public static Shader Find(string name)
		{
			if (name == null) name = "";
			Shader s;
			if (!s_Shaders.TryGetValue(name, out s) || !s) { s = new Shader(name); s_Shaders[name] = s; }
			return s;
		}

		public bool isSupported { get { return true; } }

		/// <summary>3000 for transparent shaders, else 2000 (Geometry).</summary>
		public int renderQueue { get { return name.IndexOf("Transparent", StringComparison.OrdinalIgnoreCase) >= 0 ? 3000 : 2000; } }

		public static int PropertyToID(string name) { return Animator.StringToHash(name); }
	}
}
