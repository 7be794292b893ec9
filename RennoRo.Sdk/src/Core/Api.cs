/*
 * Builds the SDK's top-level object from an injected device detector, transport and background
 * services, and republishes their streams. Device streams and the ready event are observed on the
 * thread pool, so subscribers run on pool threads. A cached ready stream is connected during
 * construction. It feeds the version provider and turns on protocol features, and Start waits on
 * it after starting the transport. Dispose tears down the log subscription, the transport, the
 * detector and each background service.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using RennoRo.Sdk.Configuration;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.DeviceConnector.Protocol.Actions;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;
using RennoRo.Sdk.ToolsAndHelpers;
using NuGet.Versioning;

namespace RennoRo.Sdk.Core
{
	/// <summary>Api object of the Fenlario SDK. </summary>
	internal sealed class Api : IApiInternal
	{
		/// <summary>Maximum time to wait for the Device Connector process to get ready for communication.</summary>
		private static readonly TimeSpan DeviceConnectorReadyTimeout = TimeSpan.FromSeconds(20);
		private readonly IDisposable eventSubscription;
		private readonly VersionProvider versionProvider;

		private readonly IDeviceDetector deviceDetector;
		private readonly System.Collections.Generic.ICollection<IBackgroundService> backgroundServices;
		private bool isDisposed;
		private readonly RennoRo.Sdk.Comm.IDeviceConnectorFeatureSwitchBoard featureSwitchBoard;

		public Config Config { get; }
		public IObservable<EventReady> ReadyEvents { get; }

		public IObservable<IDevice> DeviceAdded { get; }

		public IObservable<IDevice> DeviceRemoved { get; }

		public IObservable<System.Collections.Generic.List<IDevice>> DeviceList { get; }

		public System.Collections.Generic.List<IDevice> CurrentDevices => deviceDetector.GetValue();

		public IObservable<Unit> InitialScanComplete => deviceDetector.InitialScanComplete;

		public event EventHandler? FatalError;

		public RennoRo.Sdk.Comm.ITransport Transport { get; }

		public Api(IDeviceDetector deviceDetector, RennoRo.Sdk.Comm.ITransport transport, System.Collections.Generic.ICollection<IBackgroundService> backgroundServices, ILogger logger, RennoRo.Sdk.Comm.IDeviceConnectorFeatureSwitchBoard featureSwitchBoard, Config? config = null)
		{
			Config     = config;
			Transport = transport;
			Logger     = logger;
			this.featureSwitchBoard = featureSwitchBoard;

			var scheduler = ThreadPoolScheduler.Instance;

			DeviceAdded = deviceDetector.ItemAdded.ObserveOn(scheduler);
			DeviceRemoved = deviceDetector.ItemRemoved.ObserveOn(scheduler);
			// ToList passes subscribers a copy of each list the detector emits, not the detector's
			// own collection.
			DeviceList = deviceDetector.ItemList.Select(devices => devices.ToList()).ObserveOn(scheduler);

			this.deviceDetector = deviceDetector;

			// The ready stream is connected here, before Start, so a ready event sent as soon as
			// the transport starts is not missed.
			ReadyEvents        = GetReadyEvents(Transport).ObserveOn(scheduler);
			this.backgroundServices = backgroundServices;
			eventSubscription = Transport.DeviceConnectorEvents
																	 .OfType<EventLog>()
																	 .Select(log =>
																		 {
																			 // Level names are matched ignoring case. Text that
																			 // doesn't parse leaves level at LogLevel's default
																			 // value, and the message is still logged.
																			 Enum.TryParse<LogLevel>(log.Level, true, out var level);
																			 return new LogEvent(log.Message, level, StackLayer.NativeConsole);
																		 })
																	 .Subscribe(log => { Logger.Write(log); });
																	 
			versionProvider    = new VersionProvider(ReadyEvents, Logger, new VersionParser());
			Transport.FatalError += Transport_FatalError;
		}

		private void Transport_FatalError(object? sender, EventArgs e)
		{
			FatalError?.Invoke(this, EventArgs.Empty);
		}
		
		public SemanticVersion GetSdkVersion()
		{
			return versionProvider.SdkVersion;
		}
		
		public async Task<SemanticVersion> GetDeviceConnectorVersion()
		{
			return await versionProvider.DeviceConnectorVersion.FirstAsync();
		}
		
		public async Task Start()
		{
			versionProvider.DeviceConnectorVersion.Subscribe(deviceConnVersion =>
			{
				Logger.Write($"Fenlario SDK version: {GetSdkVersion()} | Fenlario Device Connector version: {deviceConnVersion}", LogLevel.Info, StackLayer.NetLib);
			});
			// The transport is started first, then the ready event is awaited. If no ready event
			// arrived within 20 seconds of construction, the await throws a TimeoutException.
			await Transport.Start();
			await ReadyEvents.FirstAsync();
		}

		public void Dispose()
		{
			if (isDisposed) return;

			isDisposed = true;

			eventSubscription.Dispose();

			// The handler is removed before the transport is disposed, so a fatal error raised
			// during shutdown isn't passed on.
			Transport.FatalError -= Transport_FatalError;

			Transport.Dispose();
			deviceDetector.Dispose();

			foreach (var backgroundService in backgroundServices) backgroundService.Dispose();
		}

		public ILogger Logger { get; }
		public IObservable<LogEvent> LogEvents => Logger.Events;
		
		private IObservable<EventReady> GetReadyEvents(RennoRo.Sdk.Comm.ITransport transport)
		{
			// PublishLast with Connect subscribes to the transport once and replays the single
			// ready event to every later subscriber. Timeout fails the stream if no ready event
			// arrives within 20 seconds of Connect.
			var deviceConnectorReadyTask = transport.DeviceConnectorEvents
																							.OfType<RennoRo.Sdk.DeviceConnector.Protocol.Events.EventReady>()
																							.Do(readyEvent =>
																							{
																								// Runs while the feature list is still available,
																								// before the projection drops it. It runs for the
																								// first ready event only, since FirstAsync then ends
																								// the subscription.
																								EnableFeatures(readyEvent.Features);
																							})
																							.Select(dto => new EventReady{ Version = dto.Version , FenlarioDirectInstalled = dto.FenlarioDirectInstalled})
																							.Timeout(DeviceConnectorReadyTimeout)
																							.FirstAsync()
																							.PublishLast();
			
			deviceConnectorReadyTask.Connect();

			return deviceConnectorReadyTask;
		}

		private void EnableFeatures(ProtocolFeatureRegistry dto)
		{
			// A non-null Gnp entry tells the connector to use Gnp and enables the local "gnp"
			// switch. Without it, nothing changes.
			if (dto.Gnp is { })
			{
				this.Transport.WriteAction(new ActionUseGnp());
				featureSwitchBoard.Enable("gnp");
			}
		}
	}
}
