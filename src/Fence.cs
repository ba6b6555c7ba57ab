/*
 * At start, switches the material to a mobile vertex-lit shader at quality levels 0 and 1, then
 * removes this component.
 */
using UnityEngine;

public class Fence : MonoBehaviour {

    void Start() {
        if (QualitySettings.GetQualityLevel() <= 1) { // low quality normal shader
            renderer.material.shader = Shader.Find("Mobile/VertexLit (Only Directional Lights)");
        }
        Destroy(this);
    }

}
