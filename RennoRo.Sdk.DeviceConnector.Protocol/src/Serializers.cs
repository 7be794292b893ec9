using RennoRo.Sdk.DeviceConnector.Protocol.Actions;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;
using RennoRo.Sdk.DeviceConnector.Protocol.Serializer;

namespace RennoRo.Sdk.DeviceConnector.Protocol
{
    public static class Serializers
    {
        // For the message flow from the SDKs towards the Device Connector
        public static readonly IProtocolSerializer<EventBase, ActionBase> SdkEndSerializer = new ProtocolSerializer<EventBase, ActionBase>(JsonSerializers.EventConverter);

        // For the message flow from the Device Connector towards the SDKs
        public static readonly IProtocolSerializer<ActionBase, EventBase> DeviceConnectorEndSerializer = new ProtocolSerializer<ActionBase, EventBase>(JsonSerializers.ActionConverter);
    }

}
