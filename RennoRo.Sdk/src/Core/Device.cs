/*
 * Represents a device built from a stream of its connections, and keeps the live connections in a
 * dictionary keyed by connection id. The constructor wires one published pipeline. New connections
 * are added and linked to this device, and each is removed when its own disconnect fires. The list
 * stream takes a new snapshot on every add or remove, and OnDisconnect fires once when the last
 * connection goes. That event also ends the source, so a disconnected device accepts no further
 * connections. The source is connected only after all derived streams are built.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.ToolsAndHelpers;

namespace RennoRo.Sdk.Core;

internal sealed class Device : IDevice
{
    private readonly Subject<Unit> disconnectSubject = new ();
    private readonly ConcurrentDictionary<IConnectionId, IConnection> connections = new ();
    private readonly IDisposable sourceSubscription;
    private bool disposed;

    public Device(
        IDeviceId id,
        int vendorId,
        int productId,
        string serialNumber,
        string name,
        DeviceType type,
        IObservable<IConnectionInternal> source,
        ILogger logger)
    {
        this.Id = id;
        this.Name = name;
        this.VendorId = vendorId;
        this.ProductId = productId;
        this.SerialNumber = serialNumber;
        this.Type = type;

        IConnectableObservable<IConnectionInternal> connectionAdded =
            source
                .TakeUntil(this.disconnectSubject)
                .Where(newConnection =>
                    this.connections.TryAdd(newConnection.Id, newConnection))
                .Do(connection =>
                    {
                        // A failure to link is logged instead of rethrown, so one bad connection
                        // does not turn the stream into an error.
                        try
                        {
                            connection.SetDevice(this);
                        }
                        catch (Exception e)
                        {
                            logger.Error(e, "Failed to set device on connection.");
                        }
                    })
                .Publish();

        this.ConnectionAdded = connectionAdded;

        this.ConnectionRemoved = this.ConnectionAdded
            .SelectMany(c => c.OnDisconnect.Take(1).Select(_ => c))
            .Select(c => this.connections.TryRemove(c.Id, out IConnection removed) ? removed : null)
            .WhereNotNull()
            .ShareHot();

        this.ConnectionList = this.ConnectionAdded.Merge(this.ConnectionRemoved)
            .Select(_ => this.CurrentConnections)
            .ShareReplayHot();

        this.OnDisconnect = this.ConnectionRemoved.Where(_ => this.connections.IsEmpty)
            .Take(1)
            .ToUnit()
            .Do(_ =>
            {
                // TakeUntil listens to disconnectSubject, so firing it here stops the source after
                // the last connection is removed. The disposed check avoids calling OnNext on a
                // subject that Dispose has already disposed.
                if (!this.disposed) this.disconnectSubject.OnNext(Unit.Default);
            })
            .ShareReplayHot();

        this.sourceSubscription = connectionAdded.Connect();
    }

    public void Dispose()
    {
        if (this.disposed)
        {
            return;
        }

        this.disposed = true;
        this.sourceSubscription.Dispose();
        // The subject is completed before it is disposed, because a disposed Subject throws on
        // later calls.
        this.disconnectSubject.OnCompleted();
        this.disconnectSubject.Dispose();
    }

    public IDeviceId Id { get; }

    public string Name { get; }

    public int VendorId { get; }

    public int ProductId { get; }

    public string SerialNumber { get; }

    public DeviceType Type { get; }

    public IObservable<IConnection> ConnectionAdded { get; }

    public IObservable<IConnection> ConnectionRemoved { get; }

    public IObservable<List<IConnection>> ConnectionList { get; }

    public List<IConnection> CurrentConnections => this.connections.Values.ToList();

    public IObservable<Unit> OnDisconnect { get; }

    /// <summary>
    /// Returns false when there are no connections; otherwise returns true if any connection
    /// reports itself connected.
    /// </summary>
    public bool IsConnected => this.CurrentConnections.Any(connection => connection.IsConnected);

    public bool Equals(IDisconnectable obj) => this.IsEqual(obj);

    public bool IsEqual(IDisconnectable? obj) => obj is IDevice device && this.Id.Equals(device.Id);

    /// <summary>
    /// For example, a ProductId of 255 prints as 0x00FF.
    /// </summary>
    public override string ToString() =>
        $"{{ (Id: {this.Id}), (Name: {this.Name}), (Type: {this.Type}), " +
        $"(ProductId: 0x{this.ProductId.ToString("X4", CultureInfo.InvariantCulture)}), " +
        $"(SerialNumber: {this.SerialNumber}), " +
        $"(VendorId: 0x{this.VendorId.ToString("X4", CultureInfo.InvariantCulture)}) }}";
}
