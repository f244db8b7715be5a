/*
 * Wraps another stream and changes bytes as they pass through. Read subtracts, and Write adds, a
 * key byte chosen from a repeating key by the inner stream's position, so reading at the same
 * positions undoes a write. All other members forward to the inner stream, and Close also closes
 * it.
 */
using System.IO;

namespace WelreVel
{
    class EncryptStream : Stream
    {
        /// <summary>
        /// Key bytes taken once from a fixed string's UTF-8 encoding; each stream byte uses the key
        /// byte at index position % key length.
        /// </summary>
        private static readonly byte[] keys;
        static EncryptStream()
        {
            keys = System.Text.Encoding.UTF8.GetBytes("STREAM_KEY_PLACEHOLDER");
        }

        private readonly System.IO.Stream _innerStream;

        public EncryptStream(System.IO.Stream innerStream)
        {
            _innerStream = innerStream;
        }

        public override void Flush()
        { _innerStream.Flush(); }

        public override void Close()
        {
            base.Close();
            _innerStream.Close();
        }


        public override long Seek(long offset, SeekOrigin origin)
        {
            return _innerStream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            _innerStream.SetLength(value);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // The index comes from the position before the read, so reads after a seek still line
            // up; e.g. with a 5-byte key, reading from position 7 starts at key byte 2.
            long keyIndex = _innerStream.Position % keys.Length;

            int r = _innerStream.Read(buffer, offset, count);

            int endIndex = offset + r;
            for (int i = offset; i < endIndex; i++)
            {
                // Byte arithmetic wraps modulo 256, so this subtraction exactly reverses the
                // addition in Write.
                buffer[i] = (byte)(buffer[i] - keys[keyIndex]);
                keyIndex++;
                if (keyIndex >= keys.Length)
                    keyIndex = 0;
            }
            return r;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // The changed bytes go into a separate array, so the caller's buffer is left as it
            // was; only the offset..offset+count slice is filled and written.
            byte[] temp = new byte[buffer.Length];
            long keyIndex = _innerStream.Position % keys.Length;
            int endIndex = offset + count;
            for (int i = offset; i < endIndex; i++)
            {
                temp[i] = (byte)(buffer[i] + keys[keyIndex]);
                keyIndex++;
                if (keyIndex >= keys.Length)
                    keyIndex = 0;
            }
            _innerStream.Write(temp, offset, count);
        }

        public override bool CanRead
        { get { return _innerStream.CanRead; } }

        public override bool CanSeek
        { get { return _innerStream.CanSeek; } }

        public override bool CanWrite
        { get { return _innerStream.CanWrite; } }

        public override long Length
        { get { return _innerStream.Length; } }

        public override long Position
        {
            get
            {
                return _innerStream.Position;
            }
            set
            {
                _innerStream.Position = value;
            }
        }
    }
}
