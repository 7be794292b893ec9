using RennoRo.Sdk.LanvaRen;
using RennoRo.Sdk.LanvaRen.DataTypes;

namespace RennoRo.Sdk.ConnectionDetection.Gnp;

/// <summary>Payloads of DEVICE.ATTACH_EVENT packets.</summary>
internal static class AttachEvent
{
    /// <summary>The computer announces itself: the payload is its address.</summary>
    public static PacketData FromPc { get; } = new Raw(Address.Pc.ToByte());
}
