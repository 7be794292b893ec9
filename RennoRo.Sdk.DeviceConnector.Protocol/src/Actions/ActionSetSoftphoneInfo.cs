/*
 * Action message giving softphone details as Id and Name. The two-argument constructor chains to
 * this(), so Action is set first.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions
{
    public class ActionSetSoftphoneInfo: ActionBase
    {
        public const string ActionKey = "set-softphone-info";

        public ActionSetSoftphoneInfo()
            => Action = ActionKey;

        public ActionSetSoftphoneInfo(string id, string name) : this()
        {
            Id = id;
            Name = name;
        }
        
        public string? Id { get; set; }
        
        public string? Name { get; set; }
        
        /// <summary>
        /// Readable form for logs; a null field prints as empty text.
        /// </summary>
        public override string ToString() => $"id: {Id}, Name: {Name}";
    }
}
