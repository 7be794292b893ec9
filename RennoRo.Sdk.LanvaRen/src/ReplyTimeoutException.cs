/*
 * Reports that no reply arrived for a subcommand within a timeout. Both values survive
 * serialization as three entries: the command id, the subcommand id and the timeout.
 */
using System;
using System.Runtime.Serialization;

namespace RennoRo.Sdk.LanvaRen
{
    [Serializable]
    public class ReplyTimeoutException : LanvaRenException, ISerializable
    {
        public ReplyTimeoutException(Subcommand subcommand, TimeSpan timeout): base($"No reply to {subcommand.FullName} received after {timeout}")
        {
            Subcommand = subcommand;
            Timeout = timeout;
        }

        protected ReplyTimeoutException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The subcommand is rebuilt in two lookups, first its command from the stored id, then
            // the subcommand within it.
            var command = Command.Get((int) info.GetValue("Command", typeof(int)));
            Subcommand = command.GetSubcommand((int)info.GetValue("Subcommand", typeof(int)));
            Timeout = (TimeSpan) info.GetValue("Timeout", typeof(TimeSpan));
        }
        
        public Subcommand Subcommand { get; }
        public TimeSpan Timeout { get; }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base exception data is written first, then the three entries that the
            // serialization constructor reads back.
            GetObjectData(info, context);
            info.AddValue("Command", Subcommand.Command.Id);
            info.AddValue("Subcommand", Subcommand.Id);
            info.AddValue("Timeout", Timeout);
        }
    }
}
