// Stands in for the Unity engine: Material (a shader and named colours, floats, textures and offsets kept as data).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		/// <summary>One named property of any kind.</summary>
		[Serializable]
		internal class Prop
		{
			public string name;
			public bool hasColor, hasFloat, hasTexture, hasVector;
			public Color color;
			public float value;
			public Vector4 vector;
			public Texture texture;
			public Vector2 offset = Vector2.zero;
			public Vector2 scale = Vector2.one;

			public Prop Clone() { return (Prop)MemberwiseClone(); }
		}

		internal Shader m_Shader;
		internal List<Prop> m_Props = new List<Prop>();
		internal int m_RenderQueue = -1;
		public string[] shaderKeywords = new string[0];

		Material() : this(Shader.Find("Diffuse")) { }

		public Material(Shader shader)
		{
			m_Shader = shader;
			name = "";
			SetColor("_Color", Color.white);
		}

		public Material(Material source)
		{
			name = source.name;
			CopyPropertiesFromMaterial(source);
		}

		/// <summary>Unity 4 made a material from shader source; here the text only names the shader.</summary>
		public Material(string contents) : this(Shader.Find(contents)) { }

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
		public int renderQueue { get { return m_RenderQueue >= 0 ? m_RenderQueue : (m_Shader != null ? m_Shader.renderQueue : 2000); } set { m_RenderQueue = value; } }
		/// <summary>
		/// Always 1 here; Unity gives the shader's pass count.
		/// </summary>
		public int passCount { get { return 1; } }

		#region Properties
		Prop Find(string n, bool create)
		{
			foreach (Prop p in m_Props) if (p.name == n) return p;
			if (!create) return null;
			Prop np = new Prop { name = n };
			m_Props.Add(np);
			return np;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public void SetColor(string propertyName, Color value) { Prop p = Find(propertyName, true); p.color = value; p.hasColor = true; }
		public Color GetColor(string propertyName) { Prop p = Find(propertyName, false); return p != null && p.hasColor ? p.color : new Color(0, 0, 0, 0); }
		public void SetFloat(string propertyName, float value) { Prop p = Find(propertyName, true); p.value = value; p.hasFloat = true; }
		public float GetFloat(string propertyName) { Prop p = Find(propertyName, false); return p != null && p.hasFloat ? p.value : 0f; }
		public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
		public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
		public void SetVector(string propertyName, Vector4 value) { Prop p = Find(propertyName, true); p.vector = value; p.hasVector = true; }
		public Vector4 GetVector(string propertyName) { Prop p = Find(propertyName, false); return p != null && p.hasVector ? p.vector : Vector4.zero; }
		public void SetTexture(string propertyName, Texture value) { Prop p = Find(propertyName, true); p.texture = value; p.hasTexture = true; }
		public Texture GetTexture(string propertyName) { Prop p = Find(propertyName, false); return p != null ? p.texture : null; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { Find(propertyName, true).offset = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Prop p = Find(propertyName, false); return p != null ? p.offset : Vector2.zero; }
		public void SetTextureScale(string propertyName, Vector2 scale) { Find(propertyName, true).scale = scale; }
		public Vector2 GetTextureScale(string propertyName) { Prop p = Find(propertyName, false); return p != null ? p.scale : Vector2.one; }

		/// <summary>True for the usual "_Color" and "_MainTex" and for anything set on this material.</summary>
		public bool HasProperty(string propertyName) { return propertyName == "_Color" || propertyName == "_MainTex" || Find(propertyName, false) != null; }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			m_Shader = mat.m_Shader;
			m_RenderQueue = mat.m_RenderQueue;
			shaderKeywords = (string[])mat.shaderKeywords.Clone();
			m_Props = new List<Prop>();
			foreach (Prop p in mat.m_Props) m_Props.Add(p.Clone());
		}

		/// <summary>
		/// Only the main colour is blended here; Unity blends every colour and float property of
		/// the two materials.
		/// </summary>
		public void Lerp(Material start, Material end, float t) { color = Color.Lerp(start.color, end.color, t); }
		#endregion

		/// <summary>Nothing is drawn; always succeeds.</summary>
		public bool SetPass(int pass) { return true; }
		/// <summary>
		/// Neither keyword call changes shaderKeywords here, whereas Unity adds or removes the
		/// keyword.
		/// </summary>
		public void EnableKeyword(string keyword) { }
		public void DisableKeyword(string keyword) { }
	}
}
