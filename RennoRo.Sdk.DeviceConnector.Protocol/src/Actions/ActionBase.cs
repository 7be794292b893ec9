/*
 * Base class whose Action string each derived message sets in its constructor.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions
{
    public abstract class ActionBase
    {
        public string Action
        {
            get;
            protected set;
        }
    }
}
