// Stands in for the CCText plug-in (Catlike Coding text box): a text mesh whose renderer bounds cover its laid-out text.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps its text (never null) and lays it out at once into a mesh on its own MeshFilter, drawn by
/// the MeshRenderer it makes sure of on Awake. Each line is one box of characterWidth*size per
/// character and size high, lines lineSpacing*size apart, placed around the local origin by the
/// anchor; so renderer.bounds covers the text in world space and follows the transform's scale.
/// The renderer's material colour tints the text (<see cref="Color"/>). Nothing is drawn.
/// </summary>
public class CCText : MonoBehaviour
{
	[SerializeField]
	string text = string.Empty;

	/// <summary>Character height in local units.</summary>
	public float size = 1f;
	/// <summary>Character advance, as a fraction of size.</summary>
	public float characterWidth = 0.6f;
	/// <summary>Distance between lines, as a multiple of size.</summary>
	public float lineSpacing = 1.2f;
	public TextAnchor anchor = TextAnchor.MiddleCenter;
	public TextAlignment alignment = TextAlignment.Center;

	/// <summary>The text; setting it lays the mesh out again right away. Null becomes empty.</summary>
	public string Text
	{
		get { return text ?? string.Empty; }
		set
		{
			text = value ?? string.Empty;
			UpdateText();
		}
	}

	/// <summary>The text's tint: the colour of its renderer's material.</summary>
	public Color Color
	{
		get { return EnsureRenderer().material.color; }
		set { EnsureRenderer().material.color = value; }
	}

	void Awake()
	{
		UpdateText();
	}

	Renderer EnsureRenderer()
	{
		Renderer r = GetComponent<Renderer>();
		if (r == null)
			r = gameObject.AddComponent<MeshRenderer>();
		return r;
	}

	/// <summary>Lays the current text out into this object's mesh.</summary>
	public void UpdateText()
	{
		if (text == null)
			text = string.Empty;

		EnsureRenderer();
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null)
			filter = gameObject.AddComponent<MeshFilter>();

		string[] lines = text.Replace("\r\n", "\n").Split('\n');
		float advance = characterWidth * size;
		float lineStep = lineSpacing * size;

		float width = 0f;
		foreach (string line in lines)
			width = Mathf.Max(width, line.Length * advance);
		float height = lines.Length == 0 ? 0f : size + (lines.Length - 1) * lineStep;

		// Top-left corner of the whole block, from the anchor.
		int column = (int)anchor % 3;
		int row = (int)anchor / 3;
		float left = column == 0 ? 0f : (column == 1 ? -width * 0.5f : -width);
		float top = row == 0 ? 0f : (row == 1 ? height * 0.5f : height);

		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uvs = new List<Vector2>();
		List<int> triangles = new List<int>();
		for (int i = 0; i < lines.Length; i++)
		{
			float lineWidth = lines[i].Length * advance;
			if (lineWidth <= 0f)
				continue;

			float x0 = left;
			if (alignment == TextAlignment.Center)
				x0 = left + (width - lineWidth) * 0.5f;
			else if (alignment == TextAlignment.Right)
				x0 = left + width - lineWidth;
			float y0 = top - i * lineStep;

			int v = vertices.Count;
			vertices.Add(new Vector3(x0, y0 - size, 0f));
			vertices.Add(new Vector3(x0, y0, 0f));
			vertices.Add(new Vector3(x0 + lineWidth, y0, 0f));
			vertices.Add(new Vector3(x0 + lineWidth, y0 - size, 0f));
			uvs.Add(new Vector2(0f, 0f));
			uvs.Add(new Vector2(0f, 1f));
			uvs.Add(new Vector2(1f, 1f));
			uvs.Add(new Vector2(1f, 0f));
			triangles.Add(v);
			triangles.Add(v + 1);
			triangles.Add(v + 2);
			triangles.Add(v);
			triangles.Add(v + 2);
			triangles.Add(v + 3);
		}

		if (vertices.Count == 0)
		{
			// No visible characters: an empty box at the anchor point.
			Vector3 p = new Vector3(left, top - height * 0.5f, 0f);
			for (int i = 0; i < 4; i++)
			{
				vertices.Add(p);
				uvs.Add(Vector2.zero);
			}
			triangles.AddRange(new int[] { 0, 1, 2, 0, 2, 3 });
		}

		Mesh mesh = filter.mesh;
		mesh.Clear();
		mesh.vertices = vertices.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateBounds();
	}
}
