// Stands in for the Prime31 Play Game Services plug-in: the loopback relay that links two running copies of the game.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// One match request of this copy. A background thread tries to connect to the relay port on
/// the loopback address; if nobody listens there it listens itself and waits for the other copy.
/// Both sides then swap a hello (participant id and player name) and each gets its room events.
/// Frames on the socket: one type byte, a little-endian int32 length, the payload.
/// Everything the thread learns is posted to the main loop (PluginLoop), and dropped there if
/// this request has been replaced or left meanwhile.
/// When the other copy leaves or ends (the socket closes), this side receives a message of four
/// zero bytes, the game's DISCONNECT packet (type 0: "any disconnection").
/// </summary>
internal sealed class GPGRelay
{
	const int DefaultPort = 47600;
	const string PortVariable = "GPG_RELAY_PORT";
	const string HelloTag = "GPGRELAY1";
	const byte FrameHello = 1;
	const byte FrameData = 2;
	const byte FrameLeave = 3;
	const int MaxFrame = 16 * 1024 * 1024;

	static readonly object sync = new object();
	static GPGRelay current;

	readonly int port;
	readonly string localId;
	readonly string localName;
	readonly GPGRoom room = new GPGRoom();
	readonly object writeLock = new object();

	volatile bool closed;
	volatile bool connected;
	TcpClient client;
	TcpListener listener;
	NetworkStream stream;
	string peerId = string.Empty;

	GPGRelay(int port, string localId, string localName)
	{
		this.port = port;
		this.localId = localId;
		this.localName = localName;
		room.localParticipantId = localId;
	}

	#region Main loop side
	/// <summary>The relay port: GPG_RELAY_PORT if it holds a port number, else 47600.</summary>
	internal static int Port
	{
		get
		{
			int p;
			string s = Environment.GetEnvironmentVariable(PortVariable);
			if (!string.IsNullOrEmpty(s) && int.TryParse(s.Trim(), out p) && p > 0 && p < 65536)
				return p;
			return DefaultPort;
		}
	}

	/// <summary>Leaves any room of this copy and starts looking for the other copy.</summary>
	internal static void Join()
	{
		Leave();

		GPGPlayerInfo player = PlayGameServices.getLocalPlayerInfo();
		string name = player != null ? player.name : "Player";
		string id = "p" + Guid.NewGuid().ToString("N").Substring(0, 12);

		GPGRelay relay = new GPGRelay(Port, id, name);
		lock (sync)
			current = relay;

		Thread thread = new Thread(relay.Run);
		thread.IsBackground = true;
		thread.Name = "GPG relay";
		thread.Start();
	}

	/// <summary>Leaves the room (telling the other copy) or stops waiting for one.</summary>
	internal static void Leave()
	{
		GPGRelay relay;
		lock (sync)
		{
			relay = current;
			current = null;
		}
		if (relay != null)
			relay.Close(true);
	}

	/// <summary>Sends to the other copy; nothing happens before the room is connected.</summary>
	internal static void SendToPeer(byte[] message)
	{
		GPGRelay relay;
		lock (sync)
			relay = current;
		if (relay == null || !relay.connected || message == null)
			return;
		relay.Write(FrameData, message);
	}

	bool IsCurrent
	{
		get
		{
			lock (sync)
				return current == this && !closed;
		}
	}

	/// <summary>Runs the action on the main loop if this request still stands then.</summary>
	void PostIfCurrent(Action action)
	{
		PluginLoop.Post(() => {
			if (IsCurrent)
				action();
		});
	}
	#endregion

	#region Relay thread
	void Run()
	{
		bool announcedRoom = false;
		try
		{
			while (!closed)
			{
				bool listened = false;
				TcpClient c = TryConnect();
				if (c == null)
				{
					c = TryListen(ref announcedRoom);
					listened = c != null;
				}
				if (closed)
				{
					if (c != null)
						c.Close();
					return;
				}
				if (c == null)
				{
					// Someone else holds the port, or the other copy is just starting to listen.
					Thread.Sleep(200);
					continue;
				}

				if (Handshake(c, listened))
				{
					ReadLoop();
					return;
				}

				c.Close();
				Thread.Sleep(200);
			}
		}
		catch (Exception e)
		{
			if (!closed)
				Console.WriteLine("GPG relay: " + e.Message);
		}
	}

	TcpClient TryConnect()
	{
		TcpClient c = new TcpClient();
		try
		{
			c.Connect(IPAddress.Loopback, port);
			return c;
		}
		catch (SocketException)
		{
			c.Close();
			return null;
		}
	}

	/// <summary>Listens on the port until one copy connects; null if the port is taken or the request ended.</summary>
	TcpListener StartListener()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, port);
		try
		{
			l.Start(1);
		}
		catch (SocketException)
		{
			return null;
		}
		lock (writeLock)
		{
			if (closed)
			{
				l.Stop();
				return null;
			}
			listener = l;
		}
		return l;
	}

	TcpClient TryListen(ref bool announcedRoom)
	{
		TcpListener l = StartListener();
		if (l == null)
			return null;

		if (!announcedRoom)
		{
			// The room exists now and waits for its second player.
			announcedRoom = true;
			room.roomId = "room-" + localId;
			PostIfCurrent(() => GPGMultiplayerManager.RaiseRoomCreated(room));
		}

		try
		{
			return l.AcceptTcpClient();
		}
		catch (SocketException)
		{
			return null;
		}
		catch (ObjectDisposedException)
		{
			return null;
		}
		catch (InvalidOperationException)
		{
			return null;
		}
		finally
		{
			lock (writeLock)
			{
				listener = null;
			}
			l.Stop();
		}
	}

	/// <summary>Swaps hellos; on success the room is connected and its events are posted.</summary>
	bool Handshake(TcpClient c, bool listened)
	{
		c.NoDelay = true;
		NetworkStream s = c.GetStream();
		lock (writeLock)
		{
			if (closed)
				return false;
			client = c;
			stream = s;
		}

		try
		{
			WriteFrame(s, FrameHello, Encoding.UTF8.GetBytes(HelloTag + "\n" + localId + "\n" + localName));

			c.ReceiveTimeout = 5000;
			byte type;
			byte[] payload;
			if (!ReadFrame(s, out type, out payload) || type != FrameHello)
				return false;
			c.ReceiveTimeout = 0;

			string[] parts = Encoding.UTF8.GetString(payload).Split('\n');
			if (parts.Length < 3 || parts[0] != HelloTag || parts[1] == localId)
				return false;

			peerId = parts[1];
			room.peerParticipantId = parts[1];
			room.peerDisplayName = parts[2];
			if (!listened)
				room.roomId = "room-" + peerId;
		}
		catch (IOException)
		{
			return false;
		}
		catch (SocketException)
		{
			return false;
		}
		catch (ObjectDisposedException)
		{
			return false;
		}

		connected = true;
		PostIfCurrent(() => {
			if (!listened)
				GPGMultiplayerManager.RaiseJoinedRoom(room);
			GPGMultiplayerManager.RaiseConnectedToRoom();
			GPGMultiplayerManager.RaiseRoomConnected(room);
			GPGMultiplayerManager.RaiseWaitingRoomCompleted(true);
		});
		return true;
	}

	void ReadLoop()
	{
		NetworkStream s = stream;
		string sender = peerId;
		try
		{
			while (!closed)
			{
				byte type;
				byte[] payload;
				if (!ReadFrame(s, out type, out payload))
					break;
				if (type == FrameLeave)
					break;
				if (type == FrameData)
				{
					byte[] message = payload;
					PostIfCurrent(() => GPGMultiplayerManager.RaiseMessageReceived(sender, message));
				}
			}
		}
		catch (IOException)
		{
		}
		catch (SocketException)
		{
		}
		catch (ObjectDisposedException)
		{
		}

		connected = false;
		if (closed)
			return;

		// The other copy left or ended: the game hears it as a DISCONNECT packet.
		PostIfCurrent(() => GPGMultiplayerManager.RaiseMessageReceived(sender, new byte[4]));
		CloseSocket();
	}
	#endregion

	#region Sockets
	void Write(byte type, byte[] payload)
	{
		lock (writeLock)
		{
			if (closed || stream == null)
				return;
			try
			{
				WriteFrame(stream, type, payload);
			}
			catch (IOException)
			{
				// The reader sees the closed socket and reports it.
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}
	}

	static void WriteFrame(Stream s, byte type, byte[] payload)
	{
		byte[] frame = new byte[5 + payload.Length];
		frame[0] = type;
		int n = payload.Length;
		frame[1] = (byte)n;
		frame[2] = (byte)(n >> 8);
		frame[3] = (byte)(n >> 16);
		frame[4] = (byte)(n >> 24);
		Buffer.BlockCopy(payload, 0, frame, 5, n);
		s.Write(frame, 0, frame.Length);
		s.Flush();
	}

	static bool ReadFrame(Stream s, out byte type, out byte[] payload)
	{
		type = 0;
		payload = null;
		byte[] header = new byte[5];
		if (!ReadExactly(s, header))
			return false;
		type = header[0];
		int n = header[1] | (header[2] << 8) | (header[3] << 16) | (header[4] << 24);
		if (n < 0 || n > MaxFrame)
			return false;
		payload = new byte[n];
		return ReadExactly(s, payload);
	}

	static bool ReadExactly(Stream s, byte[] buffer)
	{
		int done = 0;
		while (done < buffer.Length)
		{
			int read = s.Read(buffer, done, buffer.Length - done);
			if (read <= 0)
				return false;
			done += read;
		}
		return true;
	}

	/// <summary>Ends this request; with <paramref name="tellPeer"/> a connected peer is told first.</summary>
	void Close(bool tellPeer)
	{
		if (tellPeer && connected)
			Write(FrameLeave, new byte[0]);
		closed = true;
		connected = false;
		CloseSocket();
	}

	void CloseSocket()
	{
		lock (writeLock)
		{
			if (listener != null)
			{
				try { listener.Stop(); } catch (SocketException) { }
				listener = null;
			}
			if (client != null)
			{
				client.Close();
				client = null;
			}
			stream = null;
		}
	}
	#endregion
}
