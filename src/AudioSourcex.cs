/*
 * Static helpers play a clip at a transform's or a point's position through the AudioManager
 * singleton. If the manager returns no holder object, they play the clip through Unity's
 * AudioSource.PlayClipAtPoint instead.
 */
using UnityEngine;
using System.Timers;

public class AudioSourcex {

    public AudioSourcex() {
    }

    //AUDIOSOURCE METHODS
    public static void PlayClipAtTransform(AudioClip clip, Transform transform, float volume, float pitch)
    {
        GameObject holder = SingletonScript<AudioManager>.i.PlayClip(clip, transform.position, volume, pitch);
        // The fallback call takes only clip, position and volume, so pitch is not applied on this
        // path.
        if(holder == null) {
            AudioSource.PlayClipAtPoint(clip, transform.position, volume);
        }
    }
    public static void PlayClipAtTransform(AudioClip clip, Transform transform, float volume) {
        // A pitch of 1 plays the clip at its normal speed.
        PlayClipAtTransform(clip, transform, volume, 1);
    }

    public static void PlayCrumbAtTransform(AudioCrumb crumb, Transform transform) {
        PlayClipAtTransform(crumb.clip, transform, crumb.volume, crumb.pitch);
    }
    public static void PlayClipAtPosition(AudioClip clip, Vector3 position, float volume, float pitch) {
        GameObject holder = SingletonScript<AudioManager>.i.PlayClip(clip, position, volume, pitch);
        if (holder == null) {
            AudioSource.PlayClipAtPoint(clip, position, volume);
        }
    }
    
}
