// Stands in for the Unity engine: Mesh (vertex, triangle, uv, colour and normal arrays with bounds; nothing is drawn).
using System;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		internal Vector3[] m_Vertices = new Vector3[0];
		internal Vector3[] m_Normals = new Vector3[0];
		internal Vector4[] m_Tangents = new Vector4[0];
		internal Vector2[] m_UV = new Vector2[0];
		internal Vector2[] m_UV2 = new Vector2[0];
		internal Color[] m_Colors = new Color[0];
		internal int[] m_Triangles = new int[0];
		internal Bounds m_Bounds;

		public Mesh() { }

		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

		// Like Unity, the getters hand out copies: changing the array changes nothing until it is assigned back.
		public Vector3[] vertices { get { return Copy(m_Vertices); } set { m_Vertices = Copy(value); } }
		public Vector3[] normals { get { return Copy(m_Normals); } set { m_Normals = Copy(value); } }
		public Vector4[] tangents { get { return Copy(m_Tangents); } set { m_Tangents = Copy(value); } }
		public Vector2[] uv { get { return Copy(m_UV); } set { m_UV = Copy(value); } }
		public Vector2[] uv1 { get { return uv2; } set { uv2 = value; } }
		public Vector2[] uv2 { get { return Copy(m_UV2); } set { m_UV2 = Copy(value); } }
		public Color[] colors { get { return Copy(m_Colors); } set { m_Colors = Copy(value); } }

		/// <summary>Assigning triangles recalculates the bounds, as in Unity.</summary>
		public int[] triangles
		{
			get { return Copy(m_Triangles); }
			set
			{
				int[] t = Copy(value);
				foreach (int i in t)
					if (i < 0 || i >= m_Vertices.Length) { Debug.LogError("Mesh.triangles is out of bounds."); return; }
				m_Triangles = t;
				RecalculateBounds();
			}
		}

		public int vertexCount { get { return m_Vertices.Length; } }
		/// <summary>
		/// The submesh count is always 1 and assigning it does nothing in this stub, unlike Unity,
		/// where it sets how many submeshes the mesh has.
		/// </summary>
		public int subMeshCount { get { return 1; } set { } }
		/// <summary>
		/// The submesh argument is ignored here and the whole triangle list comes back, unlike
		/// Unity, which returns only that submesh's indices; GetIndices and SetTriangles below do
		/// the same.
		/// </summary>
		public int[] GetTriangles(int submesh) { return triangles; }
		public void SetTriangles(int[] triangles, int submesh) { this.triangles = triangles; }
		public int[] GetIndices(int submesh) { return triangles; }

		public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

		public void Clear() { Clear(true); }
		/// <summary>
		/// keepVertexLayout is ignored in this stub; Unity uses it to keep the vertex attribute
		/// layout.
		/// </summary>
		public void Clear(bool keepVertexLayout)
		{
			m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_Tangents = new Vector4[0];
			m_UV = new Vector2[0]; m_UV2 = new Vector2[0]; m_Colors = new Color[0]; m_Triangles = new int[0];
			m_Bounds = new Bounds(Vector3.zero, Vector3.zero);
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { m_Bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			m_Bounds = b;
		}

		/// <summary>Face normals added up per vertex and normalized.</summary>
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
			{
				int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
				Vector3 f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_Normals = n;
		}

		/// <summary>
		/// Does nothing here, where Unity reorders the mesh's geometry.
		/// </summary>
		public void Optimize() { }
		public void MarkDynamic() { }
	}
}
