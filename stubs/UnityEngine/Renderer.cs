// Stands in for the Unity engine: Renderer (materials with per-renderer instances, world bounds; nothing is drawn).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		internal bool m_Enabled = true;
		internal Material[] m_Materials = new Material[0];
		// true for a slot whose material this renderer made for itself (Unity's "(Instance)").
		internal bool[] m_Instanced = new bool[0];

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isVisible { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }
		public bool castShadows = true;
		public bool receiveShadows = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public int sortingLayerID;
		public int lightmapIndex = -1;
		public bool useLightProbes;

		#region Materials
		void EnsureSlot()
		{
			if (m_Materials.Length == 0) { m_Materials = new Material[1]; m_Instanced = new bool[1]; }
			if (m_Materials[0] == null) { m_Materials[0] = new Material(Shader.Find("Diffuse")); m_Materials[0].name = "Default-Material"; m_Instanced[0] = false; }
		}

		Material Instance(int i)
		{
			if (m_Materials[i] == null) return null;
			if (!m_Instanced[i])
			{
				Material copy = new Material(m_Materials[i]);
				copy.name = m_Materials[i].name + " (Instance)";
				m_Materials[i] = copy;
				m_Instanced[i] = true;
			}
			return m_Materials[i];
		}

		/// <summary>This renderer's own copy of its first material, made on first use (like Unity).</summary>
		public Material material
		{
			get { EnsureSlot(); return Instance(0); }
			set { EnsureSlot(); m_Materials[0] = value; m_Instanced[0] = false; }
		}

		public Material sharedMaterial
		{
			get { EnsureSlot(); return m_Materials[0]; }
			set { EnsureSlot(); m_Materials[0] = value; m_Instanced[0] = false; }
		}

		public Material[] materials
		{
			get
			{
				EnsureSlot();
				Material[] r = new Material[m_Materials.Length];
				for (int i = 0; i < r.Length; i++) r[i] = Instance(i);
				return r;
			}
			set { SetMaterials(value); }
		}

		public Material[] sharedMaterials
		{
			get { EnsureSlot(); return (Material[])m_Materials.Clone(); }
			set { SetMaterials(value); }
		}

		void SetMaterials(Material[] value)
		{
			m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
			m_Instanced = new bool[m_Materials.Length];
		}
		#endregion

		#region Bounds
		/// <summary>The local box this renderer covers: its mesh's bounds, else a unit box.</summary>
		internal virtual Bounds LocalBounds()
		{
			MeshFilter mf = GetComponent<MeshFilter>();
			if (mf != null && mf.sharedMesh != null && mf.sharedMesh.vertexCount > 0) return mf.sharedMesh.bounds;
			return new Bounds(Vector3.zero, Vector3.one);
		}

		/// <summary>World axis-aligned box around the local bounds carried through the transform.</summary>
		public virtual Bounds bounds
		{
			get
			{
				Bounds lb = LocalBounds();
				Transform t = transform;
				if (t == null) return lb;
				Vector3 c = lb.center, e = lb.extents;
				Bounds wb = new Bounds(t.TransformPoint(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 p = new Vector3(c.x + ((i & 1) == 0 ? -e.x : e.x), c.y + ((i & 2) == 0 ? -e.y : e.y), c.z + ((i & 4) == 0 ? -e.z : e.z));
					wb.Encapsulate(t.TransformPoint(p));
				}
				return wb;
			}
		}
		#endregion

		internal override void OnEngineCopied()
		{
			// The copy starts sharing what the original showed; it makes its own instance on first use.
			m_Instanced = new bool[m_Materials.Length];
		}
	}
}
