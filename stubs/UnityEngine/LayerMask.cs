// Stands in for the Unity engine: LayerMask (a 32-bit layer mask, with the layer names).
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		private int m_Mask;

		internal static readonly string[] s_Names = NewNames();

		private static string[] NewNames()
		{
			string[] n = new string[32];
			n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
			return n;
		}

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		public static string LayerToName(int layer) { return layer < 0 || layer > 31 ? "" : (s_Names[layer] ?? ""); }
		public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName); }

		/// <summary>Names a layer, as the project's tag manager would (for the start and tests).</summary>
		internal static void SetLayerName(int layer, string layerName) { s_Names[layer] = layerName; }
	}
}
