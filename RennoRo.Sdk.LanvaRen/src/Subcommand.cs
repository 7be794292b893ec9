/*
 * Defines subcommands as named ids that belong to a command, each with the packet types it allows.
 * Two subcommands are equal when both id and command match, and the hash code combines the same
 * two fields. An EmptySubcommand stands for a command sent without a subcommand byte.
 */
using System.Linq;

namespace RennoRo.Sdk.LanvaRen
{
    public abstract class Subcommand : Enumeration, System.IEquatable<Subcommand>
    {
        private readonly PacketType[] supportedAttributes;

        protected Subcommand(Command command, int id, string name, PacketType[] supportedAttributes): base(id, name)
        {
            Command = command;
            this.supportedAttributes = supportedAttributes;
        }
        
        /// <summary>
        /// Resolves in two steps, first the command by id, then the subcommand within that command.
        /// </summary>
        public static Subcommand Get(int commandId, int subcommandId)
        {
            return Command.Get(commandId).GetSubcommand(subcommandId);
        }

        public Command Command { get; }

        public bool Supports(PacketType packetType)
        {
            return supportedAttributes.Contains(packetType);
        }

        /// <summary>
        /// Decided by type alone, so every EmptySubcommand counts as empty, whatever its command.
        /// </summary>
        public bool IsEmpty => this is EmptySubcommand;
        
        public string FullName => $"{Command.Name}.{Name}";
        
        public static bool operator ==(Subcommand a, Subcommand b) {
            if (!(a is null)) {
                return a.Equals(b);
            }
            return b is null;
        }

        public static bool operator !=(Subcommand a, Subcommand b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Subcommand);
        }

        public bool Equals(Subcommand other)
        {
            return other != null &&
                   Id == other.Id &&
                   Command == other.Command;
        }

        public override int GetHashCode()
        {
            var hashCode = 1460282102;
            hashCode = hashCode * -1521134295 + Command.GetHashCode();
            hashCode = hashCode * -1521134295 + Id.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Used by acknowledgement headers, which carry no subcommand byte and no payload.
        /// </summary>
        internal static readonly Subcommand Ack = new EmptySubcommand(Command.Ack);

        public override string ToString()
        {
            return FullName;
        }
    }
}
