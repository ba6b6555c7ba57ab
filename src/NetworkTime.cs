using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The match clock both peers share: this machine's clock plus an offset to the server's. The
/// client measures the offset with a few TIME_REQUEST round trips to the server, keeps the one
/// with the shortest round trip, and then sends CLOCK_SYNC. The server's offset stays 0.
/// </summary>
public class NetworkTime : SingletonScript<NetworkTime> {

	#region Constants

	/// <summary>
	/// Second int of a TIME_REQUEST: a request carries the asker's send time; a reply carries it
	/// back with the answerer's clock.
	/// </summary>
	private const int Request = 0;
	private const int Reply = 1;

	/// <summary>
	/// Round trips measured per sync.
	/// </summary>
	private const int SampleCount = 5;

	#endregion

	#region Static State

	/// <summary>
	/// True once the first sync of the match is over: set on the client when it has its samples,
	/// and on the server when the client's CLOCK_SYNC arrives.
	/// </summary>
	public static bool clockSyncIsComplete = false;

	/// <summary>
	/// Added to this machine's clock to get the server's. Reset keeps it, so the clock never
	/// jumps back between matches.
	/// </summary>
	private static float offset = 0f;

	private static bool syncing = false;

	/// <summary>
	/// Samples as (send time, offset, round trip); PingSorter orders them by round trip.
	/// </summary>
	private static List<Vector3> samples = new List<Vector3>();

	#endregion

	#region Static Methods

	/// <summary>
	/// The shared match clock, in seconds.
	/// </summary>
	public static float Time() {
		return LocalTime() + offset;
	}

	/// <summary>
	/// Forgets the last sync, so a new match waits for a new one.
	/// </summary>
	public static void Reset() {
		clockSyncIsComplete = false;
		syncing = false;
		samples.Clear();
	}

	/// <summary>
	/// Sends the TIME_REQUESTs to the peer. Called by the client; the answers arrive through
	/// recieveTimeRequest.
	/// </summary>
	public static void SyncWithPeer() {
		samples.Clear();
		syncing = true;
		for (int n = 0; n < SampleCount; n++) {
			ByteStream packet = new ByteStream();
			packet.Serialize((int)PacketType.TIME_REQUEST);
			packet.Serialize(Request);
			packet.Serialize(LocalTime());
			MultiplayerManager.SendPacket(packet.Bytes, true);
		}
	}

	private static float LocalTime() {
		return UnityEngine.Time.realtimeSinceStartup;
	}

	#endregion

	#region Packets

	/// <summary>
	/// Handles a TIME_REQUEST read up to after its type: a request is answered with this clock,
	/// a reply becomes a sample.
	/// </summary>
	public void recieveTimeRequest(ByteStream packet) {
		int kind = -1;
		float sentAt = 0f;
		packet.Deserialize(ref kind);
		packet.Deserialize(ref sentAt);

		if (kind == Request) {
			ByteStream reply = new ByteStream();
			reply.Serialize((int)PacketType.TIME_REQUEST);
			reply.Serialize(Reply);
			reply.Serialize(sentAt);
			reply.Serialize(Time());
			MultiplayerManager.SendPacket(reply.Bytes, true);
		}
		else if (kind == Reply && syncing) {
			float peerTime = 0f;
			packet.Deserialize(ref peerTime);
			float now = LocalTime();
			float roundTrip = Mathf.Max(0f, now - sentAt);
			// The peer read its clock about half a round trip ago.
			samples.Add(new Vector3(sentAt, peerTime + roundTrip * 0.5f - now, roundTrip));
			if (samples.Count >= SampleCount) {
				FinishSync();
			}
		}
	}

	/// <summary>
	/// The client's CLOCK_SYNC: the server may start the match.
	/// </summary>
	public void clockSyncComplete() {
		clockSyncIsComplete = true;
	}

	/// <summary>
	/// Keeps the sample with the shortest round trip and tells the server.
	/// </summary>
	private static void FinishSync() {
		samples.Sort(new PingSorter());
		offset = samples[0].y;
		syncing = false;
		clockSyncIsComplete = true;
		Debug.Log("Clock synced, offset " + offset + " round trip " + samples[0].z);

		ByteStream packet = new ByteStream();
		packet.Serialize((int)PacketType.CLOCK_SYNC);
		MultiplayerManager.SendPacket(packet.Bytes, true);
	}

	#endregion
}
