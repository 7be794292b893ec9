/*
 * Turns text into TRead and TWrite into text; StreamProtocolPort uses both directions.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Serializer
{
    public interface IProtocolSerializer<TRead, TWrite>
    {
        TRead Deserialize(string input);
        string Serialize(TWrite input);
    }
}
