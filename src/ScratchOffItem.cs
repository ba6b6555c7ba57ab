/*
 * Scratch-card button: dragging over its mesh turns nearby vertex colours transparent, scratch
 * audio tracks drag speed, and clearing over 75% of vertices reports completion to the reward
 * screen. Awake copies the mesh's vertices, UVs and triangles into arrays that Show and InputDown
 * write back with the current colour array. HandleInput polls the pointer each frame, raycasting
 * against this object's layer, calling InputDown on hits and InputUp when the pointer leaves or
 * lifts. The first scratch asks the reward screen to disable the other items, and Disable greys an
 * item and stops its input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScratchOffItem : UIButton
{
	public MeshFilter meshFilter;
	public bool isScratching;
	
	Mesh mesh;
	Vector3[] vertices;
	Vector2[] uvs;
	int[] triangles;
	Color[] meshColors;
	
	/// <summary>
	/// Compared against a squared distance, so the brush radius is sqrt(0.0064) = 0.08 world units.
	/// </summary>
	float brushSize = 0.0064f;
	/// <summary>
	/// Vector3.zero marks that no earlier pointer sample exists; InputUp resets it to this.
	/// </summary>
	Vector3 lastPos = Vector3.zero;
	float speedAve = 0;

	void Awake()
	{
		mesh = meshFilter.mesh;
		vertices = new Vector3[mesh.vertices.Length];
		uvs = new Vector2[mesh.uv.Length];
		triangles = new int[mesh.triangles.Length];
		meshColors = new Color[mesh.vertices.Length];
		Array.Copy(mesh.vertices, vertices, mesh.vertices.Length);
		Array.Copy(mesh.uv, uvs, mesh.uv.Length);
		Array.Copy(mesh.triangles, triangles, mesh.triangles.Length);
		for (int i = 0; i < vertices.Length; i++)
		{
			meshColors[i] = Color.white;
		}
	}
	
	void Start () 
	{
		raycastCamera = GameObject.FindWithTag("UICamera").camera;
		Hide();
	}

	public override void Show () 
	{
		base.Show();
		for (int i = 0; i < vertices.Length; i++)
		{
			meshColors[i] = Color.white;
		}
		
		isScratching = false;
		renderer.material.color = Color.white;
		
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		mesh.colors = meshColors;
		
		meshFilter.mesh = mesh;
	}

	public override IEnumerator HandleInput()
	{
		yield return new WaitForSeconds(0.2f * Time.timeScale);

		while(true)
		{
			while (!Inputx.InputDown())
			{
				yield return null;
			}
			while(Inputx.InputDown())
			{
				Ray touchRay = raycastCamera.ScreenPointToRay(Inputx.InputPosition(0));
				// Only colliders on this object's own layer can be hit.
				LayerMask layerMask = (1 << gameObject.layer);
				RaycastHit hitDetails;
				if (Physics.Raycast(touchRay, out hitDetails, float.PositiveInfinity, layerMask))
				{
					if (hitDetails.transform.gameObject == gameObject)
					{
						InputDown(hitDetails);
					}
					else
					{
						if (clicking)
						{
							// InputUp(false) still checks coverage, so a drag that slides off the
							// card can finish it.
							InputUp(false);
						}
					}
				}
				else
				{
					if (clicking)
					{
						InputUp(false);
					}
				}
				yield return null;
			}
			// Pointer lifted while scratching: ends the stroke as finished.
			if (clicking)
			{
				InputUp(true);
			}
		}
	}

	public void Disable()
	{
		renderer.material.color = Color.gray;
		audio.Stop();
		StopCoroutine("HandleInput");
		Utilityx.SetCollider(transform, false);
		visible = false;
	}

	public override void InputDown(RaycastHit hitDetails)
	{
		if (!isScratching)
		{
			SingletonScript<RewardScreen>.i.DisableOthers(this);
			isScratching = true;
		}
		
		for (int i = 0; i < vertices.Length; i++)
		{
			Vector3 vert = transform.TransformPoint(vertices[i]);
			// A vertex is cleared when its world position lies within the brush radius of the hit
			// point, e.g. 0.05 away gives 0.0025 < 0.0064.
			if ((hitDetails.point - vert).sqrMagnitude < brushSize)
			{
				meshColors[i] = new Color(0,0,0,0);
			}
		}
		
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		mesh.colors = meshColors;
		
		meshFilter.mesh = mesh;
		
		if (!audio.isPlaying)
		{
			audio.Play();
			audio.volume = 0.01f;
		}else
		{
			Vector3 dir = Inputx.InputPosition(0) - lastPos;
			
			// First sample of a stroke has no previous position, so speed counts as zero instead
			// of the distance from the screen origin.
			if (lastPos == Vector3.zero)
				dir = Vector3.zero;
			
			// Speed is smoothed toward the squared pointer movement; e.g. speedAve 15 gives volume
			// 1 clamped to 0.8 and pitch 0.75 clamped up to 0.8.
			speedAve = Mathf.Lerp(speedAve, dir.sqrMagnitude, 10 * Time.deltaTime);
			audio.volume = Mathf.Clamp(speedAve / 15f, 0.05f, 0.8f);
			audio.pitch = Mathf.Clamp(speedAve / 20f, 0.8f, 1f);
			
			lastPos = Inputx.InputPosition(0);
		}
		
		clicking = true;
	}

	public override void InputUp(bool finished) 
	{
		float percentageCleared = 0;
		float total = vertices.Length;
		int cleared = 0;
		for (int i = 0; i < vertices.Length; i++)
		{
			// Scratched vertices are set to (0,0,0,0), so a near-zero red channel marks them
			// cleared.
			if (meshColors[i].r < 0.01f)
			{
				cleared++;
			}
		}
		
		// total is a float so this is a fraction; e.g. 80 of 100 vertices gives 0.8, which exceeds
		// 0.75 and finishes the card.
		percentageCleared = cleared / total;
		
		clicking = false;
		audio.Stop();
		lastPos = Vector3.zero;
		
		if (percentageCleared > 0.75f)
		{
			SingletonScript<RewardScreen>.i.Finished(this);
		}
	}

	public void HidePlane()
	{
		renderer.enabled = false;
	}
}
