/*
 * Holds one shared instance of each switch converter; the Serializers class passes these into the
 * two direction-specific ProtocolSerializer instances.
 */
using RennoRo.Sdk.DeviceConnector.Protocol.Actions;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Serializer
{
    internal static class JsonSerializers
    {
        public static readonly JsonConverter<ActionBase> ActionConverter = new JsonActionConverter();
        public static readonly JsonConverter<EventBase> EventConverter = new JsonEventConverter();
    }

}
