/*
 * Once at start, grows this object's mesh bounds by scaleVector; Bounds.Expand adds the vector to
 * the total size, half on each side.
 */
using UnityEngine;

public class ExpandBounds : MonoBehaviour {

    public Vector3 scaleVector;

	// Use this for initialization
	void Start () {
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        Mesh myMesh = meshFilter.mesh;
        Bounds myBound = myMesh.bounds;
        myBound.Expand(scaleVector);
        myMesh.bounds = myBound;
        meshFilter.mesh = myMesh;

	}
}
