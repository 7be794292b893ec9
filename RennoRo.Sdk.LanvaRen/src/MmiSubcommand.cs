/*
 * Defines the Command.Mmi subcommands as fixed instances, each with an id, a wire name and its
 * allowed packet types; only this class can create them.
 */
namespace RennoRo.Sdk.LanvaRen
{
    public class MmiSubcommand : Subcommand
    {
        public static readonly MmiSubcommand GetFocus = new MmiSubcommand(Command.Mmi, 0x00, "GET_FOCUS", PacketType.Write);
        public static readonly MmiSubcommand ReleaseFocus = new MmiSubcommand(Command.Mmi, 0x01, "RELEASE_FOCUS", PacketType.Write);
        public static readonly MmiSubcommand ButtonEvent = new MmiSubcommand(Command.Mmi, 0x02, "BUTTON_EVENT", PacketType.Event, PacketType.Write);
        /// <summary>
        /// Ids jump from 0x02 to 0x21 here, and this entry accepts Event packets only.
        /// </summary>
        public static readonly MmiSubcommand ButtonsTap = new MmiSubcommand(Command.Mmi, 0x21, "BUTTONS_TAP", PacketType.Event);

        private MmiSubcommand(Command command, int id, string name, params PacketType[] supportedAttributes) :
            base(command, id, name, supportedAttributes)
        {
        }
    }
}
