/*
 * Log event with a Message and a Level. The constructor presets Layer to "native-console", so it
 * is non-null unless overwritten.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    public class EventLog: EventBase 
    {
        public const string EventKey = "log";

        public EventLog()
        {
            Event = EventKey;
            Layer = "native-console";
        }
        
        public string? Message { get; set; }
        
        public string? Level { get; set; }
        
        public string? Layer { get; set; }
    }
}
