/*
 * Keeps this object beside a CCText. Each LateUpdate, in the editor too, it moves to the max-x
 * edge and vertical centre of the parent's renderer bounds, plus offset rotated into the parent's
 * space. immediately also does this in Start.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextMeshOffset : MonoBehaviour{
    public Vector3 offset;
    public CCText parent;
    public bool immediately;

    void Start() {
        if (immediately) {
            Offset();
        }
    }

    void LateUpdate() {
        Offset();
    }

    void Offset() {
        if (parent == null) {
            return;
        }

        Vector3 newPos = new Vector3(parent.renderer.bounds.max.x, parent.renderer.bounds.center.y, parent.renderer.bounds.center.z) + parent.transform.TransformDirection(offset);

        if (transform.position != newPos) {
            transform.position = newPos;
        }
    }
}
