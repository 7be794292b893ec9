using System;
using System.Threading.Tasks;
using RennoRo.Sdk.DeviceConnector.Protocol.Actions;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;

namespace RennoRo.Sdk.Comm
{
	/// <summary>The message link to the device connector.</summary>
	public interface ITransport : IDisposable
	{
		/// <summary>Every event the connector sends, shared by all subscribers; it never ends with an error.</summary>
		IObservable<EventBase> DeviceConnectorEvents { get; }

		/// <summary>Raised when the connector ends or the link to it fails.</summary>
		event EventHandler? FatalError;

		Task WriteAction(ActionBase action);

		/// <summary>Starts the connector and its read loop.</summary>
		Task Start();
	}

	/// <summary>Records the connector features that the SDK has switched on.</summary>
	public interface IDeviceConnectorFeatureSwitchBoard
	{
		void Enable(string feature);
	}

	internal sealed class DeviceConnectorFeatureSwitchBoard : IDeviceConnectorFeatureSwitchBoard
	{
		private readonly System.Collections.Concurrent.ConcurrentDictionary<string, bool> features = new();

		public void Enable(string feature) => features[feature] = true;

		public bool IsEnabled(string feature) => features.ContainsKey(feature);
	}
}
