/*
 * Keeps a growing list of square decals and rebuilds one combined mesh from all of them after
 * every Add. Add turns a point, a surface normal and a radius into four corners. UpdateMesh writes
 * two triangles per decal into a new mesh on meshFilter. The list is created in Awake, so Add must
 * not run before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Decal {
    public Vector3[] corners = new Vector3[4];
}

public class Decals : SingletonScript<Decals> {

    public MeshFilter meshFilter;
    List<Decal> decals;

    void Awake() {
        decals = new List<Decal>();
    }

    public void Add(Vector3 position, Vector3 normal, float radius) {
        Decal decal = new Decal();

        // LookRotation turns local +z onto normal, so the square of side 2×radius lies flat in the
        // plane facing normal.
        Quaternion rotation = Quaternion.LookRotation(normal);
        decal.corners[0] = position + rotation * new Vector3(radius, radius, 0);
        decal.corners[1] = position + rotation * new Vector3(-radius, radius, 0);
        decal.corners[2] = position + rotation * new Vector3(-radius, -radius, 0);
        decal.corners[3] = position + rotation * new Vector3(radius, -radius, 0);

        decals.Add(decal);

        UpdateMesh();
    }

    void UpdateMesh() {
        Mesh mesh = new Mesh();

        // Every decal gets six unshared vertices, so the vertex count and the index count stay
        // equal.
        Vector3[] verts = new Vector3[6 * decals.Count];
        Vector2[] uvs = new Vector2[6 * decals.Count];
        int[] tris = new int[6 * decals.Count];

        int index = 0;
        foreach (Decal decal in decals) {
            verts[index + 0] = decal.corners[0];
            verts[index + 1] = decal.corners[1];
            verts[index + 2] = decal.corners[2];
            // The second triangle is corners 2, 3, 0; both triangles share the diagonal from
            // corner 0 to corner 2.
            verts[index + 3] = decal.corners[2];
            verts[index + 4] = decal.corners[3];
            verts[index + 5] = decal.corners[0];

            tris[index + 0] = index + 0;
            tris[index + 1] = index + 1;
            tris[index + 2] = index + 2;
            tris[index + 3] = index + 3;
            tris[index + 4] = index + 4;
            tris[index + 5] = index + 5;
            
            uvs[index + 0] = new Vector3(1, 1);
            uvs[index + 1] = new Vector3(0, 1);
            uvs[index + 2] = new Vector3(0, 0);
            uvs[index + 3] = new Vector3(0, 0);
            uvs[index + 4] = new Vector3(1, 0);
            uvs[index + 5] = new Vector3(1, 1);

            index += 6;
        }
        // The filter holds this same mesh object, so filling it after assignment still shows. The
        // mesh the last Add built is destroyed first, so meshes don't pile up.
        if (meshFilter.sharedMesh) Destroy(meshFilter.sharedMesh);
        meshFilter.sharedMesh = mesh;
        // The corners are used as mesh-local vertices, so they appear where Add placed them only
        // while meshFilter's object has an identity transform.
        mesh.vertices = verts;
        mesh.uv = uvs;
        mesh.triangles = tris;
    }

}
