/*
 * Defines the Command.Msteams subcommands, ids 0x00 to 0x03, as fixed instances tied to wire names
 * and accepted packet types. The constructor is private.
 */
namespace RennoRo.Sdk.LanvaRen
{
    public class MsteamsSubcommand : Subcommand
    {
        public static readonly MsteamsSubcommand MsgQuery = new MsteamsSubcommand(Command.Msteams, 0x00, "MSG_QUERY", PacketType.Read, PacketType.Reply, PacketType.Write);
        /// <summary>
        /// This entry and TelemetryEvent accept Event packets only, while the query entries use
        /// Read and Reply.
        /// </summary>
        public static readonly MsteamsSubcommand ButtonEvent = new MsteamsSubcommand(Command.Msteams, 0x01, "BUTTON_EVENT", PacketType.Event);
        public static readonly MsteamsSubcommand TelemetryEvent = new MsteamsSubcommand(Command.Msteams, 0x02, "TELEMETRY_EVENT", PacketType.Event);
        public static readonly MsteamsSubcommand DeviceQuery = new MsteamsSubcommand(Command.Msteams, 0x03, "DEVICE_QUERY", PacketType.Read, PacketType.Reply);

        private MsteamsSubcommand(Command command, int id, string name, params PacketType[] supportedAttributes) :
            base(command, id, name, supportedAttributes)
        {
        }
    }
}
