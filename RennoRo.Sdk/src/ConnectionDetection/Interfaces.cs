/*
 * Declares the contracts that connection detection works through: a detector publishes connection
 * events, a factory builds root connections from a connector attach event and child connections
 * behind a parent at an address, an address probe picks a GNP address, and disconnect monitors and
 * a power mode detector tell when a connection is gone or the computer sleeps. ConnectionEvent is
 * the one implementation here and carries what was learned about a device when its connection was
 * made.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Threading;
using System.Threading.Tasks;
using RennoRo.Sdk.Comm.Hid;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;
using RennoRo.Sdk.GNP;
using RennoRo.Sdk.LanvaRen;
using Address = RennoRo.Sdk.LanvaRen.Address;

namespace RennoRo.Sdk.ConnectionDetection;

/// <summary>Tells when a connection is gone; Disconnect emits once and replays to late subscribers.</summary>
internal interface IDisconnectMonitor
{
    IObservable<Unit> Disconnect { get; }
    bool IsDisconnected { get; }
}

/// <summary>A connection that was made, with what is known of its device.</summary>
internal interface IConnectionEvent
{
    IConnectionInternal Connection { get; }
    bool IsRootConnection { get; }
    bool IsConnectedThroughDongle { get; }
    IEnumerable<string> SerialNumbers { get; }
    int Vid { get; }
    int Pid { get; }
    string Name { get; }
    string TransportId { get; }
    DeviceType DeviceType { get; }
}

internal sealed record ConnectionEvent(
    IConnectionInternal Connection,
    bool IsConnectedThroughDongle,
    IEnumerable<string> SerialNumbers,
    int Vid,
    int Pid,
    string Name,
    string TransportId) : IConnectionEvent
{
    /// <summary>
    /// Both values are read from the wrapped connection on each access rather than stored, so they
    /// cannot drift from it; a connection without a parent counts as root.
    /// </summary>
    public bool IsRootConnection => Connection.ParentConnection is null;
    public DeviceType DeviceType => Connection.DeviceType;
}

internal interface IConnectionDetector
{
    IObservable<IConnectionEvent> ConnectionEvents { get; }

    /// <summary>Emits once, after the connection events of the devices attached before the connector's scan ended.</summary>
    IObservable<Unit> InitialScanComplete { get; }
}

internal interface IConnectionFactory
{
    Task<IConnectionInternal> CreateConnection(EventAttach attach, HidDescriptor descriptor);
    Task<IConnectionInternal> CreateChildConnection(IConnectionInternal parentConnection, Address address);
}

internal interface IGnpAddressProbe
{
    /// <summary>
    /// Returns the chosen address together with the device type found there; a null
    /// candidateAddresses leaves the choice of addresses to the implementation.
    /// </summary>
    Task<(Address, DeviceType)> GetPreferredGnpAddress(IGnpCommunicationChannel gnpChannel,
        IEnumerable<Address>? candidateAddresses = null, CancellationToken cancellationToken = default);
}

internal interface IPowerModeChangeDetector
{
    IObservable<PowerMode> WhenPowerModeChanged { get; }
    IObservable<Unit> WhenIsSuspended { get; }
    IObservable<Unit> WhenIsResumed { get; }
}
