/*
 * Collects single bytes in a growing in-memory stream and returns them as one array. GetAllBytes
 * rewinds the stream and reads all of it.
 */
using UnityEngine;

namespace ImageEncoder{
// Helper class to treat bytes like a file
class ByteArray{
	private System.IO.MemoryStream stream;
	private System.IO.BinaryWriter writer;

	public ByteArray() {
		stream = new System.IO.MemoryStream();
		writer = new System.IO.BinaryWriter(stream);
	}

	public void writeByte(byte value) {
		writer.Write(value);
	}

	public byte[] GetAllBytes() {
		byte[] result = new byte[stream.Length];
		stream.Position = 0;
		stream.Read(result, 0, result.Length);
		return result;
	}

}

}
