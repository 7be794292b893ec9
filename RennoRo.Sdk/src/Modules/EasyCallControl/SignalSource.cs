/*
 * Two-value marker for whether an action came from the device or the softphone. The private
 * constructor allows only Device and Softphone, and equality compares FromDevice alone.
 */
namespace RennoRo.Sdk.Modules.EasyCallControl;

internal sealed class SignalSource : IEquatable<SignalSource>
{
    public static readonly SignalSource Device    = new(true);
    public static readonly SignalSource Softphone = new(false);

    private SignalSource(bool fromDevice)
    {
        FromDevice = fromDevice;
    }

    public bool FromDevice   { get; }
    public bool FromSoftphone => !FromDevice;

    public bool Equals(SignalSource other)
    {
        return other != null && other.FromDevice == FromDevice;
    }

    public override bool Equals(object obj)
    {
        return obj is SignalSource other && Equals(other);
    }

    public override int GetHashCode()
    {
        return FromDevice.GetHashCode();
    }
}
