using System;
using System.Collections.Generic;
using RennoRo.Sdk.ToolsAndHelpers;

namespace RennoRo.Sdk.Core.Types
{
	/// <summary>One physical device, reached through one or more connections.</summary>
	public interface IDevice : IDisconnectable
	{
		IDeviceId Id { get; }
		string Name { get; }
		int VendorId { get; }
		int ProductId { get; }
		string SerialNumber { get; }
		DeviceType Type { get; }
		IObservable<IConnection> ConnectionAdded { get; }
		IObservable<IConnection> ConnectionRemoved { get; }
		IObservable<List<IConnection>> ConnectionList { get; }
		List<IConnection> CurrentConnections { get; }
	}

	/// <summary>Identifies a device; equal ids must give equal hash codes.</summary>
	public interface IDeviceId : IEquatable<IDeviceId>
	{
	}

	/// <summary>One transport link to a device, holding the channels that reach it.</summary>
	public interface IConnection : IDisconnectable, IEnumerable<ICommunicationChannel>
	{
		IConnectionId Id { get; }
		ConnectionType Type { get; }
		IConnection? ParentConnection { get; }
		DeviceType DeviceType { get; }
		IDevice? Device { get; }
		bool HasChannel<T>() where T : ICommunicationChannel;
		T GetChannel<T>() where T : ICommunicationChannel;
		bool TryGetChannel<T>(out T channel) where T : ICommunicationChannel;
	}

	public interface IConnectionId : IEquatable<IConnectionId>
	{
		bool IsChild { get; }
		string TransportId { get; }
	}

	/// <summary>Marker of a way to talk to a device over a connection (HID, GNP, call control).</summary>
	public interface ICommunicationChannel
	{
	}

	/// <summary>Values are the device type codes that a device reports in IDENT.TYPE.</summary>
	public enum DeviceType
	{
		Any,
		AnyGn,
		Headset,
		Dongle,
		Video,
		Other
	}

	public enum ConnectionType
	{
		Usb,
		Bluetooth,
		BluetoothLe,
		Indirect,
		ExternalDevice,
		MultiConnection
	}

	/// <summary>Information is another name for Info.</summary>
	public enum LogLevel
	{
		Debug,
		Info,
		Warning,
		Error,
		Information = Info
	}

	public enum StackLayer
	{
		NetLib,
		NativeConsole,
		BL
	}
}
