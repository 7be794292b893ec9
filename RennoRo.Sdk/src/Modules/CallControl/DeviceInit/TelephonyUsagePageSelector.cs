using System.Threading.Tasks;
using RennoRo.Sdk.Comm.Hid;
using RennoRo.Sdk.GNP;

namespace RennoRo.Sdk.Modules.CallControl.DeviceInit;

/// <summary>
/// Called when FenlarioDirect is not there to set the device's telephony usage page. Call control
/// drives the usages that the device's HID descriptor lists, so this leaves the device as it is;
/// a device without a GNP channel passes null.
/// </summary>
internal static class TelephonyUsagePageSelector
{
    public static Task SetDefaultTelephonyFeature(IHidIOChannel hidChannel, IDefaultGnpChannel? gnpChannel)
    {
        return Task.CompletedTask;
    }
}
