/*
 * Defines the fixed set of subcommands under Command.Dfu, each tying an id and a wire name to the
 * packet types it accepts. Only this class can create instances, and it does so only in these six
 * fields.
 */
namespace RennoRo.Sdk.LanvaRen
{
    public class DfuSubcommand : Subcommand
    {
        public static readonly DfuSubcommand FirmwareUpdateOverDfu = new DfuSubcommand(Command.Dfu, 0x00, "FIRMWARE_UPDATE_OVER_DFU", PacketType.Write);
        /// <summary>
        /// The only entry here that pairs Write with Event.
        /// </summary>
        public static readonly DfuSubcommand FirmwareUpdateOverHidAndSlaveUpdating = new DfuSubcommand(Command.Dfu, 0x01, "FIRMWARE_UPDATE_OVER_HID_AND_SLAVE_UPDATING", PacketType.Write, PacketType.Event);
        public static readonly DfuSubcommand AttachedDevices = new DfuSubcommand(Command.Dfu, 0x02, "ATTACHED_DEVICES", PacketType.Write);
        public static readonly DfuSubcommand FirmwareUpdateFromFile = new DfuSubcommand(Command.Dfu, 0x03, "FIRMWARE_UPDATE_FROM_FILE", PacketType.Write, PacketType.Reply);
        /// <summary>
        /// Accepts only Event packets, with no Read, Write or Reply.
        /// </summary>
        public static readonly DfuSubcommand SwapPartition = new DfuSubcommand(Command.Dfu, 0x04, "SWAP_PARTITION", PacketType.Event);
        public static readonly DfuSubcommand ActivePartition = new DfuSubcommand(Command.Dfu, 0x05, "ACTIVE_PARTITION", PacketType.Read, PacketType.Reply);

        private DfuSubcommand(Command command, int id, string name, params PacketType[] supportedAttributes) :
            base(command, id, name, supportedAttributes)
        {
        }
    }
}
