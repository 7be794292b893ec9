/*
 * Four packet kinds as byte values that differ only in the top two bits.
 */
namespace RennoRo.Sdk.LanvaRen
{
    public enum PacketType : byte
    {
        Event = 0x00,
        Read = 0x40,
        Write = 0x80,
        Reply = 0xc0
    }
}
