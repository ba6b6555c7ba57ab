/*
 * Pulses two rows of runway lights in a staggered wave while visible and stops them when a dunk is
 * shot. Show blacks out each light and starts one looping AnimateHelper per left/right pair, 0.15
 * seconds apart. Hide only clears visible, so each loop finishes its current cycle, ends, and then
 * hides the object.
 */
using UnityEngine;
using System.Collections;

public class DunkRunway : SingletonScript<DunkRunway> {

    public Transform[] leftLights;
    public Transform[] rightLights;

    bool visible;
    Material[] leftLightMats;
    Material[] rightLightMats;

    void OnEnable() {
        CourtManager.shootEvent += shootEvent;
    }
    void OnDisable() {
        CourtManager.shootEvent -= shootEvent;
    }

    void Awake() {
        // cache the material references
        leftLightMats = new Material[leftLights.Length];
        rightLightMats = new Material[rightLights.Length];
        for (int i = 0; i < leftLights.Length; ++i) {
            // renderer.material gives each light its own material instance, so the colors can be
            // changed per light.
            leftLightMats[i] = leftLights[i].renderer.material;
        }
        for (int i = 0; i < rightLights.Length; ++i) {
            rightLightMats[i] = rightLights[i].renderer.material;
        }
    }

    public void Show() {
        visible = true;
        Utilityx.SetVisibility(transform, true);
        for (int i = 0; i < leftLightMats.Length; ++i) {
            leftLightMats[i].color = Color.black;
        }
        for (int i = 0; i < rightLightMats.Length; ++i) {
            rightLightMats[i].color = Color.black;
        }
        StartCoroutine(ShowHelper());
    }

    IEnumerator ShowHelper() { 
        // The right lights are indexed by the left count, so rightLights needs at least as many
        // entries as leftLights.
        for (int i = 0; i < leftLights.Length; ++i) {
            StartCoroutine(AnimateHelper(leftLights[i], leftLightMats[i]));
            StartCoroutine(AnimateHelper(rightLights[i], rightLightMats[i]));
            yield return new WaitForSeconds(.15f);
        }
    }

    IEnumerator AnimateHelper(Transform t, Material m) {
        // visible is checked only between cycles, so after Hide a light can still run up to 1.4
        // seconds.
        while (visible) {
            float timer = 0.0f;
            float length = 1.0f;
            Color startColor = Colorx.Hex("9C4600");
            while (timer < length) {
                // Each cycle shrinks the light from 1.7 to 0.7 scale and fades it to black over
                // one second, then waits 0.4 seconds.
                t.localScale = Vector3.Lerp(Vector3.one * 1.7f, Vector3.one * 0.7f, timer / length);
                
                m.color = Color.Lerp(startColor, Color.black, timer / length);
                timer += Time.deltaTime;
                yield return null;
            }
            yield return new WaitForSeconds(.4f);
        }
        // Every light's coroutine runs this once its loop ends, so it runs once per light.
        Utilityx.SetVisibility(transform, false);
    }

    public void Hide() {
        visible = false;
    }

    void shootEvent(Player player, Ball ball, ShotType shotType) {
        if (!visible) return;
        if (shotType == ShotType.Dunk) {
            Hide();
        }
    }

}
