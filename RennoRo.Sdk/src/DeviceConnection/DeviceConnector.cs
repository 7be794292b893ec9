/*
 * Runs the device connector as a child process and talks to it over the process's standard
 * streams. Start must run before reads or writes, because it launches the process, creates the
 * protocol port over its streams and captures the error stream. Dispose closes the port, then the
 * process.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using RennoRo.Sdk.DeviceConnector.Protocol;
using RennoRo.Sdk.DeviceConnector.Protocol.Actions;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;
using RennoRo.Sdk.DeviceConnector.Protocol.Port;

#nullable enable

namespace RennoRo.Sdk.DeviceConnection
{
	internal sealed class DeviceConnector : IDeviceConnectorProcess
	{
		private Process?                                           _process;
		private StreamProtocolPort<EventBase, ActionBase>? _port;
		private StreamReader?                                      _stdErr;

		public DeviceConnector(Process deviceConnectorProcess)
		{
			_process = deviceConnectorProcess;
		}

		public Task Start()
		{
			_process.Start();

			_port   = new StreamSdkEndPort(_process);
			_stdErr = _process.StandardError;

			return Task.CompletedTask;
		}

		public bool HasErrorLog => true;

		public Task<EventBase?> ReadEvent(CancellationToken cancellationToken = default)
		{
			return _port?.Read(cancellationToken);
		}

		public Task WriteAction(ActionBase action, CancellationToken cancellationToken = default)
		{
			return _port?.Write(action, cancellationToken);
		}

		/// <summary>
		/// Returns one line of the process's error output, or an empty string before Start or at
		/// end of stream.
		/// </summary>
		public async Task<string> ReadErrorAsync()
		{
			if (_stdErr is null) return string.Empty;

			return await _stdErr.ReadLineAsync() ?? string.Empty;
		}

		public void Dispose()
		{
			_port?.Dispose();
			_process.Dispose();
		}
	}
}
