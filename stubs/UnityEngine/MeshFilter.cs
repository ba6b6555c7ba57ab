// Stands in for the Unity engine: MeshFilter (holds a mesh; `mesh` is this filter's own copy, made on first use).
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		internal Mesh m_Mesh;
		internal bool m_Instanced;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Instanced = false; } }

		/// <summary>This filter's own mesh: a copy of the shared mesh on first use, or a new empty mesh when there is none.</summary>
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null) { m_Mesh = new Mesh(); m_Instanced = true; }
				else if (!m_Instanced)
				{
					Mesh src = m_Mesh, copy = new Mesh();
					copy.name = src.name + " Instance";
					copy.m_Vertices = (Vector3[])src.m_Vertices.Clone();
					copy.m_Normals = (Vector3[])src.m_Normals.Clone();
					copy.m_Tangents = (Vector4[])src.m_Tangents.Clone();
					copy.m_UV = (Vector2[])src.m_UV.Clone();
					copy.m_UV2 = (Vector2[])src.m_UV2.Clone();
					copy.m_Colors = (Color[])src.m_Colors.Clone();
					copy.m_Triangles = (int[])src.m_Triangles.Clone();
					copy.m_Bounds = src.m_Bounds;
					m_Mesh = copy;
					m_Instanced = true;
				}
				return m_Mesh;
			}
			set { m_Mesh = value; m_Instanced = true; }
		}

		internal override void OnEngineCopied() { m_Instanced = false; }
	}
}
