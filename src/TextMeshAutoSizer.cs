/*
 * Every frame, in the editor as well, sets this object's x scale to the world width of
 * textRenderer's bounds times multiplier, keeping y and z, and writes only on change.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextMeshAutoSizer : MonoBehaviour{
    public Renderer textRenderer;
    public float multiplier = 1f;

    void Update() {
        if (textRenderer == null) {
            return;
        }

        float xScale = textRenderer.bounds.size.x * multiplier;

        Vector3 newScale = new Vector3(xScale, transform.localScale.y, transform.localScale.z);

        if (transform.localScale != newScale) {
            transform.localScale = newScale;
        }
    }
}
