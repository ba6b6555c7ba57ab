using UnityEngine;

/// <summary>
/// Background music on this object's AudioSource. PlayTrack swaps in another clip for a while (the
/// store, the end screen), and RevertTrack goes back to what played before the first swap.
/// </summary>
public class MusicManager : SingletonScript<MusicManager> {
	#region Serialized Variables
	
	/// <summary>
	/// The main music, looped.
	/// </summary>
	public AudioClip musicClip;
	
	/// <summary>
	/// The music for a level-up.
	/// </summary>
	public AudioClip intenseClip;
	
	#endregion
	
	#region Private Variables
	
	/// <summary>
	/// What played before the first PlayTrack; kept through later swaps until RevertTrack.
	/// </summary>
	private AudioClip revertClip;
	private bool swapped = false;
	
	#endregion
	
	#region Public Methods
	
	/// <summary>
	/// Starts the main music from the beginning and forgets any swapped track.
	/// </summary>
	public void PlayMusic() {
		swapped = false;
		revertClip = null;
		Play(musicClip);
	}
	
	public void StopMusic() {
		if (Source() != null) Source().Stop();
	}
	
	/// <summary>
	/// Swaps to the intense music, like PlayTrack.
	/// </summary>
	public void PlayIntense() {
		PlayTrack(intenseClip);
	}
	
	/// <summary>
	/// Plays clip in place of the current music. A clip that is already playing is left alone.
	/// </summary>
	public void PlayTrack(AudioClip clip) {
		AudioSource source = Source();
		if (source == null || clip == null) return;
		if (source.clip == clip && source.isPlaying) return;
		
		if (!swapped) {
			revertClip = source.isPlaying ? source.clip : null;
			swapped = true;
		}
		Play(clip);
	}
	
	/// <summary>
	/// Goes back to the music that played before the first PlayTrack (silence if none did).
	/// </summary>
	public void RevertTrack() {
		if (!swapped) return;
		swapped = false;
		if (revertClip != null) {
			Play(revertClip);
		} else {
			StopMusic();
		}
		revertClip = null;
	}
	
	#endregion
	
	#region Private Methods
	
	AudioSource Source() {
		if (audio == null) {
			gameObject.AddComponent<AudioSource>();
		}
		return audio;
	}
	
	void Play(AudioClip clip) {
		AudioSource source = Source();
		if (source == null) return;
		source.Stop();
		source.clip = clip;
		source.loop = true;
		if (clip != null) source.Play();
	}
	
	#endregion
}
