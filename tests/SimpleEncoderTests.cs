/*
 * Checks that SimpleEncoder.Encode adds a repeating key in place and that Decode and
 * AESEncript.Decrypt with the global key and IV both undo it.
 */
using System.Linq;
using Xunit;

namespace DressingRoom.Tests
{
    public class SimpleEncoderTests
    {
        [Fact]
        public void Encode_AddsRepeatingKeyInPlace_DecodeAndDecryptUndoIt()
        {
            // 40 bytes cover the 16-byte key repeating; 0xff wraps around.
            byte[] original = Enumerable.Range(0, 40).Select(i => (byte)(i * 7 + 0xf0)).ToArray();
            // Kept as a copy because Encode overwrites its input.
            byte[] data = (byte[])original.Clone();

            byte[] encoded = SimpleEncoder.Encode(data);
            Assert.Same(data, encoded);
            // Offsets 1 and 17 are sixteen apart, so both gain the same key byte, wrapping past
            // 0xff.
            Assert.Equal((byte)(original[1] + 'O'), encoded[1]);
            Assert.Equal((byte)(original[17] + 'O'), encoded[17]);

            Assert.Equal(original, SimpleEncoder.Decode((byte[])encoded.Clone()));
            Assert.Equal(original, AESEncript.Decrypt(encoded, AESEncript.g_encript_key, AESEncript.g_encript_iv));
        }
    }
}
