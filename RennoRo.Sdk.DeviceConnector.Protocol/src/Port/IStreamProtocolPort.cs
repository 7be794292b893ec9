using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Port
{
    /// <summary>
    /// A Port to send messages of type TWrite to any connected party and receive messages
    /// of type TRead in return.
    /// </summary>
    /// <typeparam name="TRead">
    /// Type of element to receive.
    /// </typeparam>
    /// <typeparam name="TWrite">
    /// Type of element to send.
    /// </typeparam>
    public interface IStreamProtocolPort<TRead, TWrite> : IDisposable
    {
        /// <summary>
        /// Read an element from the Port async using await.
        /// </summary>
        /// <returns>
        /// An asynchronous task of type TRead
        /// </returns>
        Task<TRead> Read(CancellationToken cancellationToken = default);

        /// <summary>
        /// Write a message to the port asynchronously using await.
        /// </summary>
        /// <param name="input">
        /// The input element to write.
        /// </param>
        Task Write(TWrite input, CancellationToken cancellationToken = default);
    }
}
