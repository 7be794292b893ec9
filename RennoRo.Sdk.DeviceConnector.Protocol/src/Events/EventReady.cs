/*
 * Event carrying a Version string, an installation flag and a ProtocolFeatureRegistry that starts
 * empty rather than null.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    public class EventReady: EventBase 
    {
        public const string EventKey = "ready";

        public EventReady() => Event = EventKey;
        
        public string? Version { get; set; }
        public bool FenlarioDirectInstalled { get; set; }

        public ProtocolFeatureRegistry Features { get; set; } = new ProtocolFeatureRegistry();
    }
}
