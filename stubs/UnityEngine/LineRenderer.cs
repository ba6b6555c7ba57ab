// Stands in for the Unity engine: LineRenderer (keeps its points, widths and colours; nothing is drawn).
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		internal Vector3[] m_Positions = new Vector3[0];
		public bool useWorldSpace = true;
		internal float m_StartWidth = 1f, m_EndWidth = 1f;
		internal Color m_StartColor = Color.white, m_EndColor = Color.white;

		public void SetVertexCount(int count)
		{
			if (count < 0) count = 0;
			Vector3[] p = new Vector3[count];
			for (int i = 0; i < count && i < m_Positions.Length; i++) p[i] = m_Positions[i];
			m_Positions = p;
		}

		public int positionCount { get { return m_Positions.Length; } set { SetVertexCount(value); } }

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
			m_Positions[index] = position;
		}

		public Vector3 GetPosition(int index) { return m_Positions[index]; }

		public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }
		public void SetColors(Color start, Color end) { m_StartColor = start; m_EndColor = end; }

		internal override Bounds LocalBounds()
		{
			if (m_Positions.Length == 0 || useWorldSpace) return base.LocalBounds();
			Bounds b = new Bounds(m_Positions[0], Vector3.zero);
			foreach (Vector3 p in m_Positions) b.Encapsulate(p);
			return b;
		}

		public override Bounds bounds
		{
			get
			{
				if (!useWorldSpace || m_Positions.Length == 0) return base.bounds;
				// Encloses only the point positions and ignores line width, whereas Unity's
				// renderer bounds also take in the width of the drawn line.
				Bounds b = new Bounds(m_Positions[0], Vector3.zero);
				foreach (Vector3 p in m_Positions) b.Encapsulate(p);
				return b;
			}
		}
	}
}
