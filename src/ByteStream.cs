using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Packs the values of one multiplayer packet into bytes and reads them back in the same order.
/// ints and floats are 4 bytes, little-endian; a string is its UTF-8 byte count as an int, then
/// the bytes; Vector3 is 3 floats and Quaternion 4 (x, y, z, w).
/// </summary>
public class ByteStream {

	#region Private Variables

	/// <summary>
	/// The bytes written so far, or the packet being read.
	/// </summary>
	private List<byte> buffer;

	/// <summary>
	/// Where the next Deserialize reads.
	/// </summary>
	private int position;

	#endregion

	#region Constructors

	/// <summary>
	/// An empty stream to write a packet into.
	/// </summary>
	public ByteStream() {
		buffer = new List<byte>();
		position = 0;
	}

	/// <summary>
	/// A stream that reads the given packet from its start.
	/// </summary>
	public ByteStream(byte[] bytes) {
		buffer = bytes != null ? new List<byte>(bytes) : new List<byte>();
		position = 0;
	}

	#endregion

	#region Properties

	/// <summary>
	/// The whole packet: what was written, or what is being read.
	/// </summary>
	public byte[] Bytes {
		get { return buffer.ToArray(); }
	}

	#endregion

	#region Writing

	public void Serialize(int value) {
		WriteLittleEndian(BitConverter.GetBytes(value));
	}

	public void Serialize(float value) {
		WriteLittleEndian(BitConverter.GetBytes(value));
	}

	/// <summary>
	/// A null string is written as an empty one.
	/// </summary>
	public void Serialize(string value) {
		byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
		Serialize(bytes.Length);
		buffer.AddRange(bytes);
	}

	public void Serialize(Vector3 value) {
		Serialize(value.x);
		Serialize(value.y);
		Serialize(value.z);
	}

	public void Serialize(Quaternion value) {
		Serialize(value.x);
		Serialize(value.y);
		Serialize(value.z);
		Serialize(value.w);
	}

	#endregion

	#region Reading

	/// <summary>
	/// Past the end of the packet the value is left as it was, so a short packet never throws.
	/// The same holds for every Deserialize.
	/// </summary>
	public void Deserialize(ref int value) {
		byte[] bytes = ReadLittleEndian(4);
		if (bytes != null) {
			value = BitConverter.ToInt32(bytes, 0);
		}
	}

	public void Deserialize(ref float value) {
		byte[] bytes = ReadLittleEndian(4);
		if (bytes != null) {
			value = BitConverter.ToSingle(bytes, 0);
		}
	}

	/// <summary>
	/// A length that is negative or runs past the packet leaves the value and the read position
	/// as they were.
	/// </summary>
	public void Deserialize(ref string value) {
		int start = position;
		int length = -1;
		Deserialize(ref length);
		if (length < 0 || position + length > buffer.Count) {
			position = start;
			return;
		}
		value = Encoding.UTF8.GetString(buffer.GetRange(position, length).ToArray());
		position += length;
	}

	/// <summary>
	/// All three floats must be there, or nothing is read.
	/// </summary>
	public void Deserialize(ref Vector3 value) {
		if (position + 12 > buffer.Count) {
			return;
		}
		float x = 0f, y = 0f, z = 0f;
		Deserialize(ref x);
		Deserialize(ref y);
		Deserialize(ref z);
		value = new Vector3(x, y, z);
	}

	public void Deserialize(ref Quaternion value) {
		if (position + 16 > buffer.Count) {
			return;
		}
		float x = 0f, y = 0f, z = 0f, w = 1f;
		Deserialize(ref x);
		Deserialize(ref y);
		Deserialize(ref z);
		Deserialize(ref w);
		value = new Quaternion(x, y, z, w);
	}

	#endregion

	#region Helpers

	private void WriteLittleEndian(byte[] bytes) {
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse(bytes);
		}
		buffer.AddRange(bytes);
	}

	/// <summary>
	/// Returns null, and leaves the position, when fewer than count bytes are left.
	/// </summary>
	private byte[] ReadLittleEndian(int count) {
		if (position + count > buffer.Count) {
			return null;
		}
		byte[] bytes = buffer.GetRange(position, count).ToArray();
		position += count;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse(bytes);
		}
		return bytes;
	}

	#endregion
}
