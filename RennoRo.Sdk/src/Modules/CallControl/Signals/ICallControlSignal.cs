using System;

namespace RennoRo.Sdk.Modules.CallControl.Signals;

/// <summary>
/// The signal types directly map to the USB HID Usage Tables for telephony devices: https://usb.org/sites/default/files/hut1_21.pdf
/// </summary>
public enum SignalType
{
    HookSwitch = 0x20,
    Flash = 0x21,
    AltHold = 0x23,
    Redial = 0x24,
    Online = 0x2A,
    SpeakerPhone = 0x2B,
    PhoneMute = 0x2F,
    Send = 0x31,
    SpeedDial = 0x50,
    VoiceMail = 0x70,
    AnswerOnOff = 0x74,
    LineBusy = 0x97,
    Ringer = 0x9E,
    PhoneKey0 = 0xB0,
    PhoneKey1 = 0xB1,
    PhoneKey2 = 0xB2,
    PhoneKey3 = 0xB3,
    PhoneKey4 = 0xB4,
    PhoneKey5 = 0xB5,
    PhoneKey6 = 0xB6,
    PhoneKey7 = 0xB7,
    PhoneKey8 = 0xB8,
    PhoneKey9 = 0xB9,
    PhoneKeyStar = 0xBA,
    PhoneKeyPound = 0xBB,
    /// <summary>
    /// The AltVolume values fit in a byte but are not HID telephony usages.
    /// </summary>
    AltVolumeUp = 0xE9, // Convenience and not a real HID signal
    AltVolumeDown = 0xEA, // Convenience and not a real HID signal
    /// <summary>
    /// RejectCall and UnknownSignal exceed 255, so this enum cannot be narrowed to byte.
    /// </summary>
    RejectCall = 0xFFFD, //Convenience and not a real HID signal
    UnknownSignal = 0xFFFE

}

/// <summary>
/// Indicate whether the flag is an absolute single-bit value or a relative two-bit value.
/// </summary>
public enum ValueChangeType
{
    Absolute, Relative
}

/// <summary>
/// A device signal
/// </summary>
public interface ICallControlSignal
{
    SignalType Type { get; }
    /// <summary>
    /// A bool even for Relative signals. ValueChangeType says how to read it.
    /// </summary>
    bool Value { get; }
    ValueChangeType ValueChangeType { get; }

    string ToString();
}
