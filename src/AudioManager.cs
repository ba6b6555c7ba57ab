using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays one-shot sounds on a pool of voices: child objects with an AudioSource and an
/// AudioPlayer. A voice is free while its AudioPlayer is disabled; AudioPlayer disables itself
/// when its sound ends.
/// </summary>
public class AudioManager : SingletonScript<AudioManager> {
	#region Serialized Variables
	
	/// <summary>
	/// How many sounds can play at once.
	/// </summary>
	public int voiceCount = 16;
	
	#endregion
	
	#region Private Variables
	
	private List<AudioPlayer> voices = new List<AudioPlayer>();
	
	#endregion
	
	#region MonoBehaviour Methods
	
	void Awake() {
		// Voices placed under this object in the scene are used first.
		voices.AddRange(GetComponentsInChildren<AudioPlayer>());
		for (int n = voices.Count; n < voiceCount; n++) {
			GameObject voice = new GameObject("Voice " + n);
			voice.transform.parent = transform;
			voice.AddComponent<AudioSource>();
			voices.Add(voice.AddComponent<AudioPlayer>());
		}
		foreach (AudioPlayer player in voices) {
			player.enabled = false;
		}
	}
	
	#endregion
	
	#region Public Methods
	
	/// <summary>
	/// Plays clip once at pos. A pitch of -1 picks a random pitch from 0.9 to 1.1. Without an
	/// AudioManager in the scene, or with every voice busy, AudioSource.PlayClipAtPoint plays it.
	/// Returns the voice that plays it, or null.
	/// </summary>
	public static GameObject PlayClipAtPosition(AudioClip clip, Vector3 pos, float volume, float pitch) {
		if (clip == null) return null;
		
		GameObject holder = null;
		if (Exists()) {
			holder = i.PlayClip(clip, pos, volume, pitch);
		}
		if (holder == null) {
			AudioSource.PlayClipAtPoint(clip, pos, volume);
		}
		return holder;
	}
	
	/// <summary>
	/// Plays clip once at pos on a free voice and returns the voice's object; null means no voice
	/// was free and nothing was played.
	/// </summary>
	public GameObject PlayClip(AudioClip clip, Vector3 pos, float volume, float pitch) {
		if (clip == null) return null;
		
		foreach (AudioPlayer player in voices) {
			if (player == null || player.enabled) continue;
			
			player.transform.position = pos;
			// Enabling the player turns its AudioSource back on.
			player.enabled = true;
			AudioSource source = player.audio;
			source.clip = clip;
			source.volume = volume;
			source.pitch = (pitch == -1f) ? Random.Range(0.9f, 1.1f) : pitch;
			source.Play();
			return player.gameObject;
		}
		return null;
	}
	
	#endregion
}
