/*
 * Tells standard HID telephony mode apart from GN telephony mode, with Unknown as a third value.
 */
namespace RennoRo.Sdk.Modules.CallControl.DeviceInit;

internal enum HidWorkingState { StdTelephony, GnTelephony, Unknown }
