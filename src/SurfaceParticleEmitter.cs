/*
 * Every 0.05 seconds, emits one particle at a randomly chosen mesh vertex. Until the mesh filter,
 * renderer and emitter are all assigned, it checks again each frame.
 */
using UnityEngine;
using System.Collections;

public class SurfaceParticleEmitter : MonoBehaviour {
	public MeshFilter meshFilter;
	public MeshRenderer meshRenderer;
	public ParticleEmitter emitter;
	void Start() {
		StartCoroutine(Emitter());
	}
	IEnumerator Emitter() {
		while (true) {
			if (meshFilter == null || meshRenderer == null || emitter == null) {
				yield return null;
				continue;
			}
			Mesh mesh = meshFilter.mesh;
			Vector3 pos = mesh.vertices[Random.Range(0, mesh.vertices.Length)];
			emitter.Emit(meshRenderer.transform.position + pos, Vector3.zero, 1, 1, Color.white, Random.Range(0f, 359f), 0);
			yield return new WaitForSeconds(0.05f);
		}
	}
}
