using System.Threading.Tasks;
using RennoRo.Sdk.Comm.Hid;
using RennoRo.Sdk.GNP;

namespace RennoRo.Sdk.Modules.CallControl.DeviceInit;

/// <summary>
/// Would switch the device's telephony usage page when FenlarioDirect does not. Call control
/// drives the usages that the device's HID descriptor lists, and the switch's GNP request is not
/// known here, so this leaves the device as it is; a device without a GNP channel passes null.
/// </summary>
internal static class TelephonyUsagePageSelector
{
    public static Task SetDefaultTelephonyFeature(IHidIOChannel hidChannel, IDefaultGnpChannel? gnpChannel)
    {
        return Task.CompletedTask;
    }
}
