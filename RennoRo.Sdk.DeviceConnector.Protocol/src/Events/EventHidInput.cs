/*
 * Event reporting a HID input usage picked by UsagePage and Usage on device Id. As in
 * ActionHidOutput, Value goes through SingleOrArrayConverter, but here it is nullable.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    using Serializer;
    using System.Text.Json.Serialization;

    public class EventHidInput: EventBase
     {
         public const string EventKey = "hid-input";

         public EventHidInput() 
             => Event = EventKey;
         
         public string? Id { get; set; }
         
         public int UsagePage { get; set; }
         
         public int Usage { get; set; }
         
         [JsonConverter(typeof(SingleOrArrayConverter))]
         public byte[]? Value { get; set; }
    }
}
