using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.DeviceConnection;
using RennoRo.Sdk.DeviceConnector.Protocol.Actions;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;

namespace RennoRo.Sdk.Comm
{
	/// <summary>
	/// Runs the connector made by the factory: one read loop feeds DeviceConnectorEvents, the connector's error
	/// output goes to the logger line by line. When the connector ends or fails, FatalError is raised; Dispose
	/// ends the connector.
	/// </summary>
	internal sealed class Transport : ITransport
	{
		private readonly IDeviceConnectorFactory factory;
		private readonly ILogger logger;
		private readonly Subject<EventBase> events = new();
		private readonly CancellationTokenSource stop = new();
		private IDeviceConnectorProcess? connector;

		public Transport(IDeviceConnectorFactory factory, ILogger logger)
		{
			this.factory = factory;
			this.logger  = logger;
		}

		public IObservable<EventBase> DeviceConnectorEvents => events.AsObservable();

		public event EventHandler? FatalError;

		public async Task Start()
		{
			connector = factory.Create();
			await connector.Start();

			_ = Task.Run(() => ReadEvents(connector));
			if (connector.HasErrorLog) _ = Task.Run(() => ReadErrors(connector));
		}

		public async Task WriteAction(ActionBase action)
		{
			try
			{
				await (connector ?? throw new InvalidOperationException("The transport is not started.")).WriteAction(action, stop.Token);
			}
			catch (Exception e) when (!stop.IsCancellationRequested)
			{
				logger.Write($"Failed to send {action.Action} to the Fenlario Device Connector: {e.Message}", LogLevel.Error);
				throw;
			}
		}

		private async Task ReadEvents(IDeviceConnectorProcess deviceConnector)
		{
			try
			{
				while (!stop.IsCancellationRequested)
				{
					var deviceConnectorEvent = await deviceConnector.ReadEvent(stop.Token);
					if (deviceConnectorEvent is not null) events.OnNext(deviceConnectorEvent);
				}
			}
			catch (Exception e)
			{
				if (stop.IsCancellationRequested) return;
				logger.Write($"The Fenlario Device Connector stopped: {e.Message}", LogLevel.Error);
				stop.Cancel();
				FatalError?.Invoke(this, EventArgs.Empty);
			}
		}

		private async Task ReadErrors(IDeviceConnectorProcess deviceConnector)
		{
			// An empty string is a blank line or the end of the stream; the loop ends with the read loop.
			try
			{
				while (!stop.IsCancellationRequested)
				{
					var line = await deviceConnector.ReadErrorAsync();
					if (line.Length > 0) logger.Write(line, LogLevel.Info, StackLayer.NativeConsole);
					else await Task.Delay(100);
				}
			}
			catch (Exception) when (stop.IsCancellationRequested)
			{
				// The connector's streams are closed.
			}
		}

		public void Dispose()
		{
			stop.Cancel();
			connector?.Dispose();
			connector = null;
		}
	}
}
