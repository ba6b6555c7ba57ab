/*
 * Singleton holding arrays of ready and score audio clips, chosen by a Type enum.
 */
using UnityEngine;

public class VoiceManager : SingletonScript<VoiceManager> {
	
	public AudioClip[] readyClips;
	public AudioClip[] scoreClips;
	
	public enum Type {
		Ready,
		Score,
	}
	
	
	public AudioSource Play(Type type) {
		return null;
	}
}
