/*
 * Round-trips a small gradient texture through ImageEncoder.JPGEncoder and decodes the bytes with
 * StbImageSharp, checking the JPEG markers, the size, and each pixel within a tolerance.
 */
using System;
using StbImageSharp;
using UnityEngine;
using Xunit;

namespace DressingRoom.Tests
{
	public class JpgEncoderTests
	{
		[Fact]
		public void EncodesTextureAsJpegThatDecodesToTheSamePixels()
		{
			const int width = 16, height = 8;
			Texture2D texture = new Texture2D(width, height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
					texture.SetPixel(x, y, new Color(x * 15 / 255f, y * 30 / 255f, (200 - x * 5 - y * 5) / 255f, 1f));
			texture.Apply();

			byte[] bytes = new ImageEncoder.JPGEncoder(texture, 100.0f).GetBytes();

			// FF D8 and FF D9 are the JPEG start-of-image and end-of-image markers.
			Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { bytes[0], bytes[1] });
			Assert.Equal(new byte[] { 0xFF, 0xD9 }, new[] { bytes[bytes.Length - 2], bytes[bytes.Length - 1] });
			ImageResult image = ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlue);
			Assert.Equal(width, image.Width);
			Assert.Equal(height, image.Height);
			// Texture row 0 is the bottom of the image, so it is the last row of the decoded file.
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int offset = ((height - 1 - y) * width + x) * 3;
					// Quality 100 is still lossy, so each channel may differ by up to 6.
					Assert.InRange(image.Data[offset], x * 15 - 6, x * 15 + 6);
					Assert.InRange(image.Data[offset + 1], y * 30 - 6, y * 30 + 6);
					Assert.InRange(image.Data[offset + 2], 200 - x * 5 - y * 5 - 6, 200 - x * 5 - y * 5 + 6);
				}
		}
	}
}
