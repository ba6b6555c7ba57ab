/*
 * Reads the bounds from the TextMesh's renderer. Each frame, in the editor too, the x scale
 * becomes that world width times multiplier, y and z are kept, and it writes only when different.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextMeshAutoSizer2 : MonoBehaviour {
    public TextMesh textMesh;
    public float multiplier = 1f;

    void Update() {
        if (textMesh == null) {
            return;
        }

        float xScale = textMesh.renderer.bounds.size.x*multiplier;

        Vector3 newScale = new Vector3(xScale, transform.localScale.y, transform.localScale.z);

        if (transform.localScale != newScale) {
            transform.localScale = newScale;
        }
    }
}
