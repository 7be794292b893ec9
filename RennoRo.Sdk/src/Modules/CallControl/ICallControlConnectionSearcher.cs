/*
 * Picks one of a device's connections for call control, either the SDK kind or one chosen by
 * Options, and tests whether a connection counts as SDK call control for a device type.
 */
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.EasyCallControl;

namespace RennoRo.Sdk.Modules.CallControl;

internal interface ICallControlConnectionSearcher
{
    IConnection FindBestSdkCallControlConnection(IDevice device);
    IConnection FindBestCallControlConnection(IDevice device, Options options);
    bool IsSdkCallControlConnection(IConnection connection, DeviceType deviceType);
}
