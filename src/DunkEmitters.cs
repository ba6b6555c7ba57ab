/*
 * Plays every particle system on Show and stops them two seconds later through a coroutine; Hide
 * stops them at once.
 */
using UnityEngine;
using System.Collections;

public class DunkEmitters : SingletonScript<DunkEmitters> {

    public ParticleSystem[] systems;

    public void Show() {
        foreach (ParticleSystem system in systems) {
            system.Play();
        }
        StartCoroutine(HideHelper());
    }

    IEnumerator HideHelper() {
        yield return new WaitForSeconds(2);
        Hide();
    }

    public void Hide() {
        foreach (ParticleSystem system in systems) {
            system.Stop();
        }
    }

}
