/*
 * Switches this renderer's shader to an unlit one at start when the quality level is 0 or 1.
 */
using UnityEngine;

public class Flag : MonoBehaviour {
 
	void Start () {
        if ( QualitySettings.GetQualityLevel() <= 1 )
            renderer.material.shader = Shader.Find("Unlit/Texture");
	}
}
