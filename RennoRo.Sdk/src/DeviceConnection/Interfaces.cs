using System;
using System.Threading;
using System.Threading.Tasks;
using RennoRo.Sdk.DeviceConnector.Protocol.Actions;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;

namespace RennoRo.Sdk.DeviceConnection
{
	/// <summary>The connector end of the message link.</summary>
	internal interface IDeviceConnector
	{
		Task Start();
		Task<EventBase?> ReadEvent(CancellationToken cancellationToken = default);
		Task WriteAction(ActionBase action, CancellationToken cancellationToken = default);
	}

	/// <summary>A connector run as a process, with its error output.</summary>
	internal interface IDeviceConnectorProcess : IDeviceConnector, IDisposable
	{
		bool HasErrorLog { get; }
		Task<string> ReadErrorAsync();
	}

	internal interface IDeviceConnectorFactory
	{
		IDeviceConnectorProcess Create();
	}

	internal interface IDeviceConnectorLocator
	{
		DeviceConnectorInfo GetDeviceConnectorInfo();
	}
}
