/*
 * Turns a packet's data into a typed value of T.
 */
namespace RennoRo.Sdk.LanvaRen
{
    public interface IGnpDeserializer<T>
    {
        T Deserialize(PacketData data);
    }
}
