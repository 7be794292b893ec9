/*
 * Event reporting a power-mode change. PowerMode defaults to Resume, the first enum member, when
 * not set.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    public enum PowerMode
    {
        Resume,
        StatusChange,
        Suspend
    }
    
    public class EventPowerModeChange: EventBase 
    {
        public const string EventKey = "power-mode-change";
        public EventPowerModeChange() => Event = EventKey;
        public PowerMode PowerMode { get; set; }
    }
}
