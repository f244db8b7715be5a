using UnityEngine;

namespace ImageEncoder{
// Baseline JPEG encoder (ITU T.81, JFIF file): 8-bit YCbCr with 4:4:4 sampling, the Annex K
// quantisation tables scaled by the IJG quality formula (quality 1..100) and the Annex K Huffman
// tables. The whole file is built in the constructor; GetBytes returns it.
public class JPGEncoder{
	// Tables K.1 (luminance) and K.2 (chrominance), row by row.
	private static readonly int[] LumQuant = {
		16, 11, 10, 16, 24, 40, 51, 61,    12, 12, 14, 19, 26, 58, 60, 55,
		14, 13, 16, 24, 40, 57, 69, 56,    14, 17, 22, 29, 51, 87, 80, 62,
		18, 22, 37, 56, 68, 109, 103, 77,  24, 35, 55, 64, 81, 104, 113, 92,
		49, 64, 78, 87, 103, 121, 120, 101, 72, 92, 95, 98, 112, 100, 103, 99 };
	private static readonly int[] ChromQuant = {
		17, 18, 24, 47, 99, 99, 99, 99,  18, 21, 26, 66, 99, 99, 99, 99,
		24, 26, 56, 99, 99, 99, 99, 99,  47, 66, 99, 99, 99, 99, 99, 99,
		99, 99, 99, 99, 99, 99, 99, 99,  99, 99, 99, 99, 99, 99, 99, 99,
		99, 99, 99, 99, 99, 99, 99, 99,  99, 99, 99, 99, 99, 99, 99, 99 };

	// Tables K.3 - K.6: count of codes of each length 1..16, then the symbols in code order.
	private static readonly Huffman DcLum = new Huffman(
		new byte[] { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 },
		new byte[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 });
	private static readonly Huffman DcChrom = new Huffman(
		new byte[] { 0, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0 },
		new byte[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 });
	private static readonly Huffman AcLum = new Huffman(
		new byte[] { 0, 2, 1, 3, 3, 2, 4, 3, 5, 5, 4, 4, 0, 0, 1, 0x7d },
		AcSymbols(0x01, 0x02, 0x03, 0x00, 0x04, 0x11, 0x05, 0x12, 0x21, 0x31, 0x41, 0x06, 0x13,
			0x51, 0x61, 0x07, 0x22, 0x71, 0x14, 0x32, 0x81, 0x91, 0xa1, 0x08, 0x23, 0x42, 0xb1,
			0xc1, 0x15, 0x52, 0xd1, 0xf0, 0x24, 0x33, 0x62, 0x72, 0x82));
	private static readonly Huffman AcChrom = new Huffman(
		new byte[] { 0, 2, 1, 2, 4, 4, 3, 4, 7, 5, 4, 4, 0, 1, 2, 0x77 },
		AcSymbols(0x00, 0x01, 0x02, 0x03, 0x11, 0x04, 0x05, 0x21, 0x31, 0x06, 0x12, 0x41, 0x51,
			0x07, 0x61, 0x71, 0x13, 0x22, 0x32, 0x81, 0x08, 0x14, 0x42, 0x91, 0xa1, 0xb1, 0xc1,
			0x09, 0x23, 0x33, 0x52, 0xf0, 0x15, 0x62, 0x72, 0xd1, 0x0a, 0x16, 0x24, 0x34, 0xe1,
			0x25, 0xf1));

	// ZigZag[k] is the row-by-row index of the k-th coefficient in zig-zag order (Figure 5).
	private static readonly int[] ZigZag = BuildZigZag();
	// DctCos[u * 8 + x] = C(u) / 2 * cos((2x + 1) u pi / 16), one dimension of the FDCT (A.3.3).
	private static readonly float[] DctCos = BuildDctCos();

	private ByteArray output = new ByteArray();
	private int bitBuffer;
	private int bitCount;

	public JPGEncoder(Texture2D texture, float quality) {
		int width = texture.width;
		int height = texture.height;
		int q = Mathf.Clamp((int)System.Math.Round(quality), 1, 100);
		int scale = q < 50 ? 5000 / q : 200 - q * 2;
		int[] lumQ = ScaleQuant(LumQuant, scale);
		int[] chromQ = ScaleQuant(ChromQuant, scale);

		// Colour conversion of JFIF; Unity's row 0 is the bottom row, JPEG's is the top one.
		Color[] pixels = texture.GetPixels();
		float[][] planes = { new float[width * height], new float[width * height], new float[width * height] };
		for (int y = 0; y < height; y++) {
			for (int x = 0; x < width; x++) {
				Color c = pixels[(height - 1 - y) * width + x];
				float r = c.r * 255f, g = c.g * 255f, b = c.b * 255f;
				int i = y * width + x;
				planes[0][i] = 0.299f * r + 0.587f * g + 0.114f * b;
				planes[1][i] = -0.168736f * r - 0.331264f * g + 0.5f * b + 128f;
				planes[2][i] = 0.5f * r - 0.418688f * g - 0.081312f * b + 128f;
			}
		}

		WriteHeaders(width, height, lumQ, chromQ);

		// One MCU = one 8x8 block of Y, Cb and Cr; blocks past the edge repeat the last pixels.
		float[] block = new float[64];
		int[] prevDc = new int[3];
		for (int by = 0; by < height; by += 8) {
			for (int bx = 0; bx < width; bx += 8) {
				for (int comp = 0; comp < 3; comp++) {
					for (int y = 0; y < 8; y++) {
						int row = System.Math.Min(by + y, height - 1) * width;
						for (int x = 0; x < 8; x++) {
							float v = planes[comp][row + System.Math.Min(bx + x, width - 1)];
							block[y * 8 + x] = Mathf.Clamp(v, 0f, 255f) - 128f;
						}
					}
					if (comp == 0)
						EncodeBlock(block, lumQ, DcLum, AcLum, ref prevDc[0]);
					else
						EncodeBlock(block, chromQ, DcChrom, AcChrom, ref prevDc[comp]);
				}
			}
		}

		// Pad the last byte with 1 bits (F.1.2.3), then end of image.
		if (bitCount > 0)
			WriteBits((1 << (8 - bitCount)) - 1, 8 - bitCount);
		WriteMarker(0xD9);
	}

	public byte[] GetBytes() {
		return output.GetAllBytes();
	}

	private void WriteHeaders(int width, int height, int[] lumQ, int[] chromQ) {
		WriteMarker(0xD8); // SOI

		WriteMarker(0xE0); // APP0: JFIF 1.01, no units, 1:1 aspect, no thumbnail
		Write16(16);
		foreach (char ch in "JFIF\0")
			output.writeByte((byte)ch);
		output.writeByte(1);
		output.writeByte(1);
		output.writeByte(0);
		Write16(1);
		Write16(1);
		output.writeByte(0);
		output.writeByte(0);

		WriteMarker(0xDB); // DQT: two 8-bit tables, in zig-zag order
		Write16(2 + 2 * 65);
		for (int t = 0; t < 2; t++) {
			int[] table = t == 0 ? lumQ : chromQ;
			output.writeByte((byte)t);
			for (int k = 0; k < 64; k++)
				output.writeByte((byte)table[ZigZag[k]]);
		}

		WriteMarker(0xC0); // SOF0: baseline, 8-bit, three components sampled 1x1
		Write16(8 + 3 * 3);
		output.writeByte(8);
		Write16(height);
		Write16(width);
		output.writeByte(3);
		for (int comp = 0; comp < 3; comp++) {
			output.writeByte((byte)(comp + 1));
			output.writeByte(0x11);
			output.writeByte((byte)(comp == 0 ? 0 : 1));
		}

		WriteMarker(0xC4); // DHT: class << 4 | id
		Huffman[] tables = { DcLum, AcLum, DcChrom, AcChrom };
		byte[] ids = { 0x00, 0x10, 0x01, 0x11 };
		int length = 2;
		foreach (Huffman h in tables)
			length += 17 + h.Symbols.Length;
		Write16(length);
		for (int t = 0; t < tables.Length; t++) {
			output.writeByte(ids[t]);
			foreach (byte b in tables[t].Bits)
				output.writeByte(b);
			foreach (byte b in tables[t].Symbols)
				output.writeByte(b);
		}

		WriteMarker(0xDA); // SOS: all three components, full spectrum
		Write16(6 + 2 * 3);
		output.writeByte(3);
		output.writeByte(1);
		output.writeByte(0x00);
		output.writeByte(2);
		output.writeByte(0x11);
		output.writeByte(3);
		output.writeByte(0x11);
		output.writeByte(0);
		output.writeByte(63);
		output.writeByte(0);
	}

	// FDCT, quantisation and Huffman coding of one level-shifted 8x8 block (F.1.2).
	private void EncodeBlock(float[] block, int[] quant, Huffman dc, Huffman ac, ref int prevDc) {
		float[] rows = new float[64];
		for (int y = 0; y < 8; y++)
			for (int u = 0; u < 8; u++) {
				float sum = 0f;
				for (int x = 0; x < 8; x++)
					sum += DctCos[u * 8 + x] * block[y * 8 + x];
				rows[y * 8 + u] = sum;
			}
		int[] coef = new int[64];
		for (int v = 0; v < 8; v++)
			for (int u = 0; u < 8; u++) {
				float sum = 0f;
				for (int y = 0; y < 8; y++)
					sum += DctCos[v * 8 + y] * rows[y * 8 + u];
				int i = v * 8 + u;
				int limit = i == 0 ? 2047 : 1023;
				coef[i] = Mathf.Clamp((int)System.Math.Round(sum / quant[i], System.MidpointRounding.AwayFromZero), -limit, limit);
			}

		int diff = coef[0] - prevDc;
		prevDc = coef[0];
		int size = BitSize(diff);
		WriteBits(dc.Code[size], dc.Length[size]);
		WriteExtraBits(diff, size);

		int run = 0;
		for (int k = 1; k < 64; k++) {
			int value = coef[ZigZag[k]];
			if (value == 0) {
				run++;
				continue;
			}
			for (; run > 15; run -= 16)
				WriteBits(ac.Code[0xF0], ac.Length[0xF0]); // ZRL: sixteen zeros
			size = BitSize(value);
			int symbol = run << 4 | size;
			WriteBits(ac.Code[symbol], ac.Length[symbol]);
			WriteExtraBits(value, size);
			run = 0;
		}
		if (run > 0)
			WriteBits(ac.Code[0x00], ac.Length[0x00]); // EOB
	}

	// Negative values are sent as value - 1 in 'size' bits (F.1.2.1.1).
	private void WriteExtraBits(int value, int size) {
		if (size > 0)
			WriteBits(value < 0 ? value - 1 : value, size);
	}

	// Appends the low 'count' bits of 'bits', most significant first; a 0xFF byte gets a 0x00 stuffed after it.
	private void WriteBits(int bits, int count) {
		bitBuffer = (bitBuffer << count) | (bits & ((1 << count) - 1));
		bitCount += count;
		while (bitCount >= 8) {
			bitCount -= 8;
			byte b = (byte)(bitBuffer >> bitCount);
			output.writeByte(b);
			if (b == 0xFF)
				output.writeByte(0);
		}
		bitBuffer &= (1 << bitCount) - 1;
	}

	private void WriteMarker(int marker) {
		output.writeByte(0xFF);
		output.writeByte((byte)marker);
	}

	private void Write16(int value) {
		output.writeByte((byte)(value >> 8));
		output.writeByte((byte)value);
	}

	// Number of bits of |value|: the SSSS category of Tables F.1 and F.2.
	private static int BitSize(int value) {
		int size = 0;
		for (value = System.Math.Abs(value); value > 0; value >>= 1)
			size++;
		return size;
	}

	private static int[] ScaleQuant(int[] table, int scale) {
		int[] result = new int[64];
		for (int i = 0; i < 64; i++)
			result[i] = Mathf.Clamp((table[i] * scale + 50) / 100, 1, 255);
		return result;
	}

	private static int[] BuildZigZag() {
		int[] order = new int[64];
		int k = 0;
		for (int d = 0; d < 15; d++) {
			// Odd diagonals run down-left, even ones up-right.
			for (int i = 0; i <= d; i++) {
				int row = d % 2 == 1 ? i : d - i;
				int col = d - row;
				if (row < 8 && col < 8)
					order[k++] = row * 8 + col;
			}
		}
		return order;
	}

	private static float[] BuildDctCos() {
		float[] c = new float[64];
		for (int u = 0; u < 8; u++)
			for (int x = 0; x < 8; x++)
				c[u * 8 + x] = (float)((u == 0 ? System.Math.Sqrt(0.125) : 0.5) * System.Math.Cos((2 * x + 1) * u * System.Math.PI / 16));
		return c;
	}

	// The 16-bit codes at the end of Tables K.5 / K.6 are all the remaining run/size symbols in
	// ascending order, so only the shorter codes are listed.
	private static byte[] AcSymbols(params int[] shortCodes) {
		System.Collections.Generic.List<byte> symbols = new System.Collections.Generic.List<byte>();
		foreach (int s in shortCodes)
			symbols.Add((byte)s);
		for (int run = 0; run < 16; run++)
			for (int size = 1; size <= 10; size++)
				if (!symbols.Contains((byte)(run << 4 | size)))
					symbols.Add((byte)(run << 4 | size));
		return symbols.ToArray();
	}

	// A Huffman table as stored in DHT, with the code and length of every symbol (Annex C).
	private class Huffman {
		public readonly byte[] Bits;
		public readonly byte[] Symbols;
		public readonly int[] Code = new int[256];
		public readonly int[] Length = new int[256];

		public Huffman(byte[] bits, byte[] symbols) {
			Bits = bits;
			Symbols = symbols;
			int code = 0, k = 0;
			for (int len = 1; len <= 16; len++) {
				for (int n = 0; n < bits[len - 1]; n++, k++, code++) {
					Code[symbols[k]] = code;
					Length[symbols[k]] = len;
				}
				code <<= 1;
			}
		}
	}

}

}
