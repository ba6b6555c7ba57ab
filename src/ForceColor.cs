using UnityEngine;

public class ForceColor : MonoBehaviour {
    public Color col;

    /// <summary>
    /// Sets the material colour back to col after the Update calls of the frame, but only writes it
    /// when it differs.
    /// </summary>
    void LateUpdate()
    {
        if (renderer.material.color != col)
            renderer.material.color = col;
	}
}
