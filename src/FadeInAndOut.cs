/*
 * Loops forever on this object's material color: after waiting delay seconds, it lerps from start
 * to middle over half of fadeTime, then from middle to end. The color isn't reset, so each new
 * cycle holds the end color through the delay and then jumps to fadeStartColor.
 */
using UnityEngine;
using System.Collections;

public class FadeInAndOut : MonoBehaviour {

    public Color fadeStartColor;
    public Color fadeMiddleColor;
    public Color fadeEndColor;

    public float delay = 1.0f;
    public float fadeTime = 1.0f;

    IEnumerator Start() {
        while (true) {
            yield return new WaitForSeconds(delay);
            float timer = 0.0f;
            float length = fadeTime * .5f;
            // The loop stops once timer reaches length, so the last color set is just short of the
            // target.
            while (timer < length) {
                renderer.material.color = Color.Lerp(fadeStartColor, fadeMiddleColor, timer / length);
                timer += Time.deltaTime;
                yield return null;
            }
            timer = 0.0f;
            length = fadeTime * .5f;
            while (timer < length) {
                renderer.material.color = Color.Lerp(fadeMiddleColor, fadeEndColor, timer / length);
                timer += Time.deltaTime;
                yield return null;
            }
        }
    }

}
