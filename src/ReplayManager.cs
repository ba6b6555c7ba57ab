/*
 * Keeps recording flags and replays the end of the recorded player animations in slow motion.
 * StartRecording and StopRecording only toggle flags, and stopping marks a recording as available.
 * Playback starts a coroutine that sets every player's animator playback time, beginning up to
 * four seconds before the main player's recorded stop time, and clears PlayingBack when it
 * finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ReplayManager : SingletonScript<ReplayManager> {
	
	// Public
	public bool IsRecording {
		get { return isRecording; }
	}
	
	public bool IsRecordingAvailable {
		get { return isRecordingAvailable; }
	}
	
	public bool PlayingBack {
		get { return playingBack; }
	}
	
	// Private
	private bool isRecording;
	private bool isRecordingAvailable;
	private bool playingBack;
	
	// Public
	public void StartRecording() {
		// Restarting while already recording passes through StopRecording, so a recording is
		// marked available.
		if (isRecording) {
			StopRecording();
		}
		
		isRecording = true;
	}

	public void StopRecording() {
		if (!isRecording) {
			return;
		}
		
		isRecording = false;
		isRecordingAvailable = true;
	}
	
	public Coroutine Playback() {
		return StartCoroutine( PlaybackHelper() );
	}
	
	IEnumerator PlaybackHelper() {
		List<Player> players = PlayerManager.i.Players;
		
		playingBack = true;
		
		float time = PlayerManager.i.MainPlayer.playerAnimator.animator.recorderStopTime - 4.00f;
		
		// Clamps to the recorded start, so a 2-second recording replays in full.
		if (time < PlayerManager.i.MainPlayer.playerAnimator.animator.recorderStartTime) {
			time = PlayerManager.i.MainPlayer.playerAnimator.animator.recorderStartTime;
		}
		
		foreach (Player p in players) {
			p.playerAnimator.animator.StartPlayback();
		}
		
		while (time < PlayerManager.i.MainPlayer.playerAnimator.animator.recorderStopTime) {
			foreach (Player p in players) {
				p.playerAnimator.animator.playbackTime = time;
			}
			
			// At 0.3 speed, a 4-second window takes about 13.3 seconds of real time.
			time += 0.30f * Time.deltaTime;
			
			yield return null;
		}
		
		yield return new WaitForSeconds(0.05f);
		
		foreach (Player p in players) {
			p.playerAnimator.animator.StopPlayback();
		}
		
		playingBack = false;
	}
}
