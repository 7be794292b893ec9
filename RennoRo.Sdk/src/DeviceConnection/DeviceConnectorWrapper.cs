/*
 * Adapts an in-process IDeviceConnector to the process interface, passing start, reads and writes
 * straight through.
 */
using System.Threading;
using System.Threading.Tasks;
using RennoRo.Sdk.DeviceConnector.Protocol.Actions;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;

namespace RennoRo.Sdk.DeviceConnection
{
	internal sealed class DeviceConnectorWrapper : IDeviceConnectorProcess
	{
		private readonly IDeviceConnector deviceConnector;

		public DeviceConnectorWrapper(IDeviceConnector deviceConnector)
		{
			this.deviceConnector = deviceConnector;
		}

		public Task Start()
		{
			return deviceConnector.Start();
		}

		/// <summary>
		/// There is no separate error stream, so HasErrorLog is false and ReadErrorAsync always
		/// completes with an empty string.
		/// </summary>
		public bool HasErrorLog => false;

		/// <summary>
		/// The connector is disposed only if it implements IDisposable; otherwise this does
		/// nothing.
		/// </summary>
		public void Dispose()
		{
			(deviceConnector as System.IDisposable)?.Dispose();
		}

		public Task<string> ReadErrorAsync()
		{
			return Task.FromResult(string.Empty);
		}

		public Task<EventBase?> ReadEvent(CancellationToken cancellationToken = default)
		{
			return deviceConnector.ReadEvent(cancellationToken);
		}

		public Task WriteAction(ActionBase action, CancellationToken cancellationToken = default)
		{
			return deviceConnector.WriteAction(action, cancellationToken);
		}
	}
}
