/*
 * Holds the current set of devices fed by a device stream. Storage and change notifications are
 * handled by an ObservableCollection, and membership is checked by device id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.ToolsAndHelpers;

namespace RennoRo.Sdk.Core;

internal sealed class DeviceCollection : IDisposable
{
    public DeviceCollection(IObservable<IDevice> source, ILogger? logger = null)
    {
        this.DeviceObservables = new ObservableCollection<IDevice>(source, logger);
    }

    public IObservableCollection<IDevice> DeviceObservables { get; }

    private IEnumerable<IDevice> Devices => this.DeviceObservables.GetValue();

    /// <summary>
    /// Does a linear scan of the current device snapshot, comparing ids with Equals.
    /// </summary>
    public bool Contains(IDeviceId deviceId) => this.Devices.Any(d => d.Id.Equals(deviceId));

    public void Dispose()
    {
        this.DeviceObservables.Dispose();
    }
}
