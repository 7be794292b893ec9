using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.CallControl;

namespace RennoRo.Sdk.Modules.EasyCallControl;

/// <summary>
/// Provides configuration options for call control.
/// </summary>
public class Options
{
    /// <summary>
    /// Gets a value indicating whether to enable native Bluetooth call control.
    ///
    /// This option controls whether the call control instances use the native
    /// Bluetooth API to communicate with the headset. When enabled, the native Bluetooth API
    /// will be used if the headset supports the feature.
    ///
    /// When disabled, the SDK will use the proprietary protocol and
    /// communicate with the headset over a MultiConnection to the headset.
    ///
    /// This feature requires the <see cref="ConnectionType.MultiConnection"/> type.
    ///
    /// If <see cref="ICallControl.TryAcquireLock"/> is used, the lock will only include
    /// calls made over the SDK's own implementation of call control,
    /// and not the native Bluetooth call control. Set this to <see cref="EnableNativeBluetoothCallControl"/> = false
    /// To use call control over the SDK implementation when the device supports both the SDK and the native implementation.
    ///
    /// Defaults to <c>false</c>.
    /// </summary>
    public bool EnableNativeBluetoothCallControl { get; set; } = false;
}
