/*
 * Payload-free event keyed "device-scan-complete"; only its Event string carries information.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    public class EventDeviceScanComplete: EventBase 
    {
        public const string EventKey = "device-scan-complete";

        public EventDeviceScanComplete() 
            => Event = EventKey;
    }
}
