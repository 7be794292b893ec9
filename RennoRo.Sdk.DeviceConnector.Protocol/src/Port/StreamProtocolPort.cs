/*
 * Typed message port over a pair of streams. Write turns a TWrite into a string through the
 * IProtocolSerializer and passes it to a StreamLengthPrefixedStringPort. Read takes the next
 * string from that port and deserializes it to TRead. This object creates the inner port in its
 * constructor and disposes it.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using RennoRo.Sdk.DeviceConnector.Protocol.Serializer;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Port
{
    public class StreamProtocolPort<TRead, TWrite> : IStreamProtocolPort<TRead, TWrite>
    {
        readonly IProtocolSerializer<TRead, TWrite>  _serializer;
        readonly string                              _otherEndName;
        readonly StreamLengthPrefixedStringPort port;
        private bool disposed = false;

        public StreamProtocolPort(
            Stream                        input,
            Stream                        output,
            IProtocolSerializer<TRead, TWrite> serializer,
            string                        otherEndName
        )
        {
            _serializer    = serializer;
            _otherEndName  = otherEndName;
            port = new StreamLengthPrefixedStringPort(input, output);
        }

        public async Task<TRead> Read(CancellationToken cancellationToken = default)
        {
            try
            {
                // ConfigureAwait(false) keeps the continuation off any captured context. An
                // EndOfStreamException from reading or deserializing becomes an
                // OtherEndClosedStreamException naming _otherEndName; other exceptions pass
                // through unchanged.
                var value = await port.Read(cancellationToken).ConfigureAwait(false);
                return _serializer.Deserialize(value);
            }
            catch (EndOfStreamException)
            {
                throw new OtherEndClosedStreamException(
                    $"The {_otherEndName} has closed its stream. It " +
                    $"likely means it has terminated."
                );
            }
        }

        public Task Write(TWrite input, CancellationToken cancellationToken = default)
        {
            // Write is not async, so a serializer exception reaches the caller directly instead of
            // through the returned task.
            var value = _serializer.Serialize(input);
            return port.Write(value, cancellationToken);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeat calls do nothing; the inner port is disposed only on the disposing path.
            if (disposed) return;
            
            if (disposing)
            {
                port.Dispose();
            }

            disposed = true;
        }
    }
}
