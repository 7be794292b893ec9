/*
 * Frames UTF-8 strings on a pair of streams as a 4-byte little-endian signed length followed by
 * that many bytes. Read gets the length through ReadLengthPrefix, rejects negatives and reads the
 * payload with ReadExactlyAsync. Write sends prefix, payload and a flush while holding a one-slot
 * semaphore, so concurrent writes cannot interleave frames. Only the first prefix is checked for a
 * leading UTF-8 byte-order mark, which is dropped. Reads take no lock and share the stream and the
 * BOM flag, so they must not overlap.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Port
{
    internal sealed class StreamLengthPrefixedStringPort: IDisposable
    {
        private Stream input;
        private Stream output;

        private readonly SemaphoreSlim mutex;
        private static readonly byte[] Utf8Bom = { 0xEF, 0xBB, 0xBF };
        /// <summary>
        /// Set before the first prefix read, so the BOM check happens once even if that read then
        /// throws.
        /// </summary>
        private bool checkedForLeadingBom;

        public StreamLengthPrefixedStringPort(Stream input, Stream output)
        {
            this.input = input;
            this.output = output;
            this.mutex = new SemaphoreSlim(1);
        }

        public async Task<string> Read(CancellationToken cancellationToken)
        {
            var length = await ReadLengthPrefix(cancellationToken).ConfigureAwait(false);

            if (length < 0)
                throw new DeviceConnectorProtocolException($"Invalid message length prefix: {length}");

            var bytes = await input.ReadExactlyAsync(length, cancellationToken).ConfigureAwait(false);

            return Encoding.UTF8.GetString(bytes);
        }

        public async Task Write(string str, CancellationToken cancellationToken)
        {
            var bytes = Encoding.UTF8.GetBytes(str);
            var length = new byte[4];

            // The BCL BinaryPrimitives API allows writing the int in little-endian directly to the target array
            BinaryPrimitives.WriteInt32LittleEndian(length, bytes.Length);

            // Taken after encoding, so only the stream writes are serialized; prefix and payload
            // must be adjacent, or the reader would treat payload bytes as a length.
            await mutex.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                await output.WriteBytesAsync(length, cancellationToken).ConfigureAwait(false);
                await output.WriteBytesAsync(bytes, cancellationToken).ConfigureAwait(false);
                await output.FlushAsync(cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                mutex.Release();
            }
        }

        private async Task<int> ReadLengthPrefix(CancellationToken cancellationToken)

        {
            // We only check for the BOM in the first message. If any BOM is detected in subsequent messages, it means that the caller is broken in some way.
            if (this.checkedForLeadingBom)
            {
                return await input.ReadLittleEndianIntAsync(cancellationToken).ConfigureAwait(false);
            }
            else
            {
                this.checkedForLeadingBom = true;

                var lengthBytes = await input.ReadExactlyAsync(4, cancellationToken).ConfigureAwait(false);

                if (HasUtf8BomPrefix(lengthBytes))
                {
                    var extraBytes = await input.ReadExactlyAsync(Utf8Bom.Length, cancellationToken).ConfigureAwait(false);

                    // Example: the stream starts EF BB BF 05 00 00 00; the first four bytes are EF
                    // BB BF 05, so 05 moves to index 0 and the extra bytes 00 00 00 fill indexes 1
                    // to 3, giving 05 00 00 00, a length of 5.
                    lengthBytes[0] = lengthBytes[3];
                    extraBytes.CopyTo(lengthBytes, 1);
                }

                return BinaryPrimitives.ReadInt32LittleEndian(lengthBytes);
            }

        }

        private static bool HasUtf8BomPrefix(byte[] bytes)
        {
            return bytes.Length >= Utf8Bom.Length &&
                   bytes[0] == Utf8Bom[0] &&
                   bytes[1] == Utf8Bom[1] &&
                   bytes[2] == Utf8Bom[2];
        }

        public void Dispose()
        {
            // Only the semaphore is released; both streams stay open and are left to the caller to
            // dispose.
            this.mutex.Dispose();
        }
    }
}
