/*
 * Defines the subcommands of Command.File as fixed instances with ids 0x00 to 0x06 in sequence,
 * each naming the packet types it accepts. The private constructor allows no others.
 */
namespace RennoRo.Sdk.LanvaRen
{
    public class FileSubcommand : Subcommand
    {
        /// <summary>
        /// Write pairs with Event here, while the read-style entries below pair Read with Reply.
        /// </summary>
        public static readonly FileSubcommand Write = new FileSubcommand(Command.File, 0x00, "WRITE", PacketType.Write, PacketType.Event);
        public static readonly FileSubcommand Read = new FileSubcommand(Command.File, 0x01, "READ", PacketType.Read, PacketType.Reply);
        public static readonly FileSubcommand GetSize = new FileSubcommand(Command.File, 0x02, "GET_SIZE", PacketType.Read, PacketType.Reply);
        public static readonly FileSubcommand GetDir = new FileSubcommand(Command.File, 0x03, "GET_DIR", PacketType.Read, PacketType.Reply);
        /// <summary>
        /// The one File entry that accepts both Write and Read.
        /// </summary>
        public static readonly FileSubcommand Delete = new FileSubcommand(Command.File, 0x04, "DELETE", PacketType.Write, PacketType.Read, PacketType.Reply);
        public static readonly FileSubcommand GetDetailedDir = new FileSubcommand(Command.File, 0x05, "GET_DETAILED_DIR", PacketType.Read, PacketType.Reply);
        public static readonly FileSubcommand Diagnostic = new FileSubcommand(Command.File, 0x06, "DIAGNOSTIC", PacketType.Event, PacketType.Write);

        private FileSubcommand(Command command, int id, string name, params PacketType[] supportedAttributes) :
            base(command, id, name, supportedAttributes)
        {
        }
    }
}
