/*
 * Represents one transport connection to a device: an id, its type, an optional parent connection
 * and the device type, together with the communication channels reached over it. Channel lookups
 * and enumeration go straight to the injected channel collection. Disconnect state and
 * notifications come from the injected disconnect monitor. The device is linked after construction
 * through SetDevice, and two factory methods build root connections from a transport id and
 * indirect child connections under a root parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RennoRo.Sdk.ConnectionDetection;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.LanvaRen;
using RennoRo.Sdk.ToolsAndHelpers;

namespace RennoRo.Sdk.Core;

internal sealed class Connection : IConnectionInternal
{
    private readonly IDisconnectMonitor disconnectMonitor;
    private readonly IChannelCollection channels;
    private bool disposed;

    public Connection(
        IConnectionId id,
        ConnectionType type,
        IDisconnectMonitor disconnectMonitor,
        IConnection? parentConnection,
        IChannelCollection channels,
        DeviceType deviceType)
    {
        this.disconnectMonitor = disconnectMonitor;
        this.channels = channels;
        Type = type;
        Id = id;
        ParentConnection = parentConnection;
        DeviceType = deviceType;
    }

    /// <summary>
    /// Repeated calls do nothing. Only the channel collection is disposed, and only if it
    /// implements IDisposable; the disconnect monitor is left alone.
    /// </summary>
    public void Dispose()
    {
        if (this.disposed)
        {
            return;
        }

        this.disposed = true;
        (this.channels as IDisposable)?.Dispose();
    }

    public ConnectionType Type { get; }

    public IConnectionId Id { get; }

    public IConnection? ParentConnection { get; }

    public DeviceType DeviceType { get; }

    public IObservable<System.Reactive.Unit> OnDisconnect => this.disconnectMonitor.Disconnect;

    public IDevice? Device { get; private set; }

    public bool IsConnected => !this.disconnectMonitor.IsDisconnected;

    /// <summary>
    /// Linking happens once. Setting the same device again is allowed, but setting a different
    /// device after the first throws UnexpectedException.
    /// </summary>
    public void SetDevice(IDevice device)
    {
        if (this.Device != null && this.Device != device)
        {
            throw new UnexpectedException($"Connection (ID {this.Id}) already has had its device (ID {this.Device.Id}) linked.");
        }

        this.Device = device;
    }

    public bool Equals(IDisconnectable obj) => this.IsEqual(obj);

    /// <summary>
    /// Equality uses the connection Id alone, so two instances with the same Id compare equal
    /// whatever their device or type.
    /// </summary>
    public bool IsEqual(IDisconnectable obj) => obj is Types.IConnection connection && this.Id.Equals(connection.Id);

    public override string ToString()
    {
        // For example, an unlinked connection prints an empty Device.Id, and a child adds its
        // parent's own ToString text before the closing brace.
        var result = $"{{ (Id: {this.Id}), (Device.Id: {this.Device?.Id}), (Type: {this.Type})";

        if (this.ParentConnection != null)
        {
            result += $", (ParentConnection: {this.ParentConnection})";
        }

        result += " }";

        return result;
    }

    public bool HasChannel<T>()
        where T : ICommunicationChannel => this.channels.HasChannel<T>();

    public T GetChannel<T>()
        where T : ICommunicationChannel => this.channels.GetChannel<T>();

    public bool TryGetChannel<T>(out T channel)
        where T : ICommunicationChannel => this.channels.TryGetChannel(out channel);

    public IEnumerator<ICommunicationChannel> GetEnumerator() => this.channels.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

    /// <summary>
    /// The parent's Id is cast to RootConnectionId, so the parent must be a root connection or an
    /// InvalidCastException is thrown. Every child is created as Indirect.
    /// </summary>
    public static IConnectionInternal CreateChild(
        IConnectionInternal parent,
        Address address,
        IDisconnectMonitor disconnectMonitor,
        ChannelCollection channels,
        DeviceType deviceType)
        => new Connection(
            new ChildConnectionId((RootConnectionId)parent.Id, address),
            ConnectionType.Indirect,
            disconnectMonitor,
            parent,
            channels,
            deviceType);

    public static IConnectionInternal CreateRoot(
        string transportId,
        ConnectionType type,
        IDisconnectMonitor disconnectMonitor,
        ChannelCollection channels,
        DeviceType deviceType)
        => new Connection(new RootConnectionId(transportId), type, disconnectMonitor, null, channels, deviceType);
}
