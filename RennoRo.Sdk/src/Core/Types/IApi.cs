using System;
using System.Collections.Generic;
using System.Reactive;
using System.Threading.Tasks;
using NuGet.Versioning;

namespace RennoRo.Sdk.Core.Types
{
	/// <summary>Entry point of the SDK, returned by <see cref="Init.InitSdk"/>. The instance is disposable.</summary>
	public interface IApi
	{
		Config Config { get; }
		IObservable<IDevice> DeviceAdded { get; }
		IObservable<IDevice> DeviceRemoved { get; }
		IObservable<List<IDevice>> DeviceList { get; }
		List<IDevice> CurrentDevices { get; }
		/// <summary>Emits once the devices attached at start are in <see cref="CurrentDevices"/>.</summary>
		IObservable<Unit> InitialScanComplete { get; }
		/// <summary>Raised when the device connector ends or fails; the instance can no longer be used.</summary>
		event EventHandler? FatalError;
		IObservable<LogEvent> LogEvents { get; }
		SemanticVersion GetSdkVersion();
		Task<SemanticVersion> GetDeviceConnectorVersion();
	}
}
