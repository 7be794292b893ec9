/*
 * Orders connection types ascending by a fixed rank: ExternalDevice is 2, BluetoothLe is 1 and
 * every other type is 0, so any two types of the same rank compare as equal.
 */
using System;
using System.Collections.Generic;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl;

internal class ConnectionPriorityComparer : IComparer<ConnectionType>
{
    public static IComparer<ConnectionType> Instance { get; } = new ConnectionPriorityComparer();

    public int Compare(ConnectionType x, ConnectionType y)
    {
        return GetPriority(x).CompareTo(GetPriority(y));
    }

    private static int GetPriority(ConnectionType connectionType)
    {
        return connectionType switch
        {
            ConnectionType.ExternalDevice => 2,
            ConnectionType.BluetoothLe => 1,
            _ => 0
        };
    }
}
