/*
 * Event announcing an attached device, with its transport id (JSON "id"), serial number, Vid, Pid,
 * name, HID descriptor, connection and features.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    using System.Collections.Generic;
    using System.Text.Json.Serialization;

    public class EventAttach: EventBase
    {
        public const string EventKey = "attach";

        public EventAttach() 
            => Event = EventKey;
        
        [JsonPropertyName("id")]
        public string? TransportId { get; set; }
        
        public string? SerialNumber { get; set; }
        
        public int Vid { get; set; }
        
        public int Pid { get; set; }
        
        public string? Name { get; set; }
        
        /// <summary>
        /// Defaults to an empty array, so Descriptor stays non-null when the JSON lacks it.
        /// </summary>
        public IReadOnlyList<HidUsage> Descriptor { get; set; } = new HidUsage[]{};

        /// <summary>
        /// Set explicitly to Usb; a message without a connection object keeps this default.
        /// </summary>
        public Connection Connection { get; set; } = new Connection
        {
            Type = ConnectionType.Usb
        };
        
        /// <summary>
        /// Starts as an empty registry with both Gnp and CallControl null.
        /// </summary>
        public DeviceFeatureRegistry Features { get; set; } = new DeviceFeatureRegistry();
        
        public override string ToString() 
            => $"TransportId: {TransportId}, SerialNumber: {SerialNumber}, Vid: {Vid}, Pid: {Pid}, Name: {Name}, Descriptor: {Descriptor}";
    }
}
