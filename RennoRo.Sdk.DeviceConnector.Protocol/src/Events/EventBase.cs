/*
 * Base class for event messages; derived types set Event when constructed.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    public abstract class EventBase
    {
        public string Event
        {
            get;
            protected set;
        }
    }
}
