using System;
using System.Buffers;
using System.Buffers.Binary;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Port
{
    internal static class StreamExtensions
    {
        private const int InitialBufferSize = 81920;

        /// <summary>
        /// Reads exactly [size] bytes and returns the byte[ ] on success
        /// </summary>
        /// <param name="stream">The stream to read from</param>
        /// <param name="size">The exact number of bytes to read</param>
        /// <param name="cancellationToken"></param>
        /// <returns>A byte array with the read bytes</returns>
        /// <exception cref="EndOfStreamException">Thrown if we cannot read all the requested bytes</exception>
        public static async Task<byte[]> ReadExactlyAsync(this Stream stream, int size, CancellationToken cancellationToken)
        {
            if (size < 0)
                throw new ArgumentOutOfRangeException(nameof(size));

            // The buffer grows as data arrives, so the size announced by the other end is only reserved once it is actually sent
            var buffer = new byte[Math.Min(size, InitialBufferSize)];
            int offset = 0;

            while (offset < size)
            {
                cancellationToken.ThrowIfCancellationRequested();

                if (offset == buffer.Length)
                    Array.Resize(ref buffer, (int)Math.Min(size, (long)buffer.Length * 2));

                var bytesRead = await stream.ReadAsync(buffer, offset, buffer.Length - offset, cancellationToken).ConfigureAwait(false);

                // A zero-byte read means the stream ended before the full length arrived.
                if (bytesRead == 0)
                    throw new EndOfStreamException();

                offset += bytesRead;
            }

            return buffer;
        }

        /// <summary>
        /// Reads 4 bytes and converts them into an 32 bit integer (C#: int)
        /// </summary>
        /// <param name="stream">The stream to read from</param>
        /// <param name="cancellationToken"></param>
        /// <returns>Read int</returns>
        public static async Task<int> ReadLittleEndianIntAsync(this Stream stream, CancellationToken cancellationToken)
        {
            var buffer = await stream.ReadExactlyAsync(4, cancellationToken).ConfigureAwait(false);

            // The frame length is a signed 32-bit little-endian value; bytes 05 00 00 00 give 5.
            return BinaryPrimitives.ReadInt32LittleEndian(buffer);
        }

        // wrapper for full namespace
        public static Task WriteBytesAsync(this Stream stream, byte[] bytes, CancellationToken cancellationToken) => 
            stream.WriteAsync(bytes, 0, bytes.Length, cancellationToken);
    }
}
