/*
 * Defines the firmware-update subcommands that belong to Command.Fwu as static read-only
 * FwuSubcommand instances. Each instance ties a numeric id and an upper-case name to the packet
 * types it supports. The constructor is private, so these fields are the only instances that can
 * exist, and callers use them like enum values that also carry the data held by Subcommand. Static
 * field initializers run in the order they are written, before any outside code can read a field.
 */
namespace RennoRo.Sdk.LanvaRen
{
    public class FwuSubcommand : Subcommand
    {
        /// <summary>
        /// The constructor has no access modifier, so it is private and nothing outside this class
        /// can create a subcommand. It passes every argument straight to the Subcommand base
        /// constructor and checks nothing itself, so this class does not reject a repeated id or
        /// name.
        /// </summary>
        FwuSubcommand(Command command, int id, string name, PacketType[] supportedAttributes) : base(command, id, name, supportedAttributes) {}
        /// <summary>
        /// Ids start at 0x00 and rise by one up to 0x0E. Most of the earlier entries pair Reply
        /// with exactly one of Read or Write.
        /// </summary>
        public static readonly FwuSubcommand DeviceInfoReq = new FwuSubcommand(Command.Fwu, 0x00, "DEVICE_INFO_REQ", new[] {PacketType.Read, PacketType.Reply});
        public static readonly FwuSubcommand DeviceAreaReq = new FwuSubcommand(Command.Fwu, 0x01, "DEVICE_AREA_REQ", new[] {PacketType.Read, PacketType.Reply});
        public static readonly FwuSubcommand SectorEraseReq = new FwuSubcommand(Command.Fwu, 0x02, "SECTOR_ERASE_REQ", new[] {PacketType.Write, PacketType.Reply});
        public static readonly FwuSubcommand BlockWriteReq = new FwuSubcommand(Command.Fwu, 0x03, "BLOCK_WRITE_REQ", new[] {PacketType.Write, PacketType.Reply});
        public static readonly FwuSubcommand BlockCrcReq = new FwuSubcommand(Command.Fwu, 0x04, "BLOCK_CRC_REQ", new[] {PacketType.Read, PacketType.Reply});
        /// <summary>
        /// ModeReq is one of the few entries that lists all four packet types: Read, Reply, Write
        /// and Event.
        /// </summary>
        public static readonly FwuSubcommand ModeReq = new FwuSubcommand(Command.Fwu, 0x05, "MODE_REQ", new[] {PacketType.Read, PacketType.Reply, PacketType.Write, PacketType.Event});
        public static readonly FwuSubcommand BcStopReq = new FwuSubcommand(Command.Fwu, 0x06, "BC_STOP_REQ", new[] {PacketType.Read, PacketType.Reply});
        public static readonly FwuSubcommand BcGoReq = new FwuSubcommand(Command.Fwu, 0x07, "BC_GO_REQ", new[] {PacketType.Read, PacketType.Reply});
        public static readonly FwuSubcommand BcResetStopReq = new FwuSubcommand(Command.Fwu, 0x08, "BC_RESET_STOP_REQ", new[] {PacketType.Read, PacketType.Reply});
        public static readonly FwuSubcommand BcResetGoReq = new FwuSubcommand(Command.Fwu, 0x09, "BC_RESET_GO_REQ", new[] {PacketType.Read, PacketType.Reply});
        public static readonly FwuSubcommand BcStoppedReq = new FwuSubcommand(Command.Fwu, 0x0A, "BC_STOPPED_REQ", new[] {PacketType.Read, PacketType.Reply});
        public static readonly FwuSubcommand BcReadBlockReq = new FwuSubcommand(Command.Fwu, 0x0B, "BC_READ_BLOCK_REQ", new[] {PacketType.Read, PacketType.Reply});
        /// <summary>
        /// BcWriteBlockReq lists Read and Reply but not Write, the same pair as BcReadBlockReq. Use
        /// the array as written here rather than reading anything from the name.
        /// </summary>
        public static readonly FwuSubcommand BcWriteBlockReq = new FwuSubcommand(Command.Fwu, 0x0C, "BC_WRITE_BLOCK_REQ", new[] {PacketType.Read, PacketType.Reply});
        public static readonly FwuSubcommand BcReadBlockVerifyReq = new FwuSubcommand(Command.Fwu, 0x0D, "BC_READ_BLOCK_VERIFY_REQ", new[] {PacketType.Read, PacketType.Reply});
        public static readonly FwuSubcommand BcWriteBlockVerifyReq = new FwuSubcommand(Command.Fwu, 0x0E, "BC_WRITE_BLOCK_VERIFY_REQ", new[] {PacketType.Read, PacketType.Reply});
        /// <summary>
        /// The id sequence jumps from 0x0E to 0x12, so no field in this class has an id from 0x0F
        /// to 0x11.
        /// </summary>
        public static readonly FwuSubcommand BcReadBlockSlowReq = new FwuSubcommand(Command.Fwu, 0x12, "BC_READ_BLOCK_SLOW_REQ", new[] {PacketType.Read, PacketType.Reply});
        public static readonly FwuSubcommand BcWriteBlockSlowReq = new FwuSubcommand(Command.Fwu, 0x13, "BC_WRITE_BLOCK_SLOW_REQ", new[] {PacketType.Read, PacketType.Reply});
        public static readonly FwuSubcommand BcReadBlockVerifySlowReq = new FwuSubcommand(Command.Fwu, 0x14, "BC_READ_BLOCK_VERIFY_SLOW_REQ", new[] {PacketType.Read, PacketType.Reply});
        public static readonly FwuSubcommand BcWriteBlockVerifySlowReq = new FwuSubcommand(Command.Fwu, 0x15, "BC_WRITE_BLOCK_VERIFY_SLOW_REQ", new[] {PacketType.Read, PacketType.Reply});
        public static readonly FwuSubcommand DetachBusReq = new FwuSubcommand(Command.Fwu, 0x16, "DETACH_BUS_REQ", new[] {PacketType.Read, PacketType.Reply});
        /// <summary>
        /// BcOtaStart lists only Write, with no Reply. BcOtaWriteCrc and BcOtaWriteBlock below
        /// follow the same pattern.
        /// </summary>
        public static readonly FwuSubcommand BcOtaStart = new FwuSubcommand(Command.Fwu, 0x17, "BC_OTA_START", new[] {PacketType.Write});
        /// <summary>
        /// new PacketType[1] creates a one-element array holding default(PacketType), the enum
        /// member whose underlying value is zero. It is not an empty list, so the subcommand still
        /// reports one supported attribute. BcOtaWriteBlockPreload and BcOtaVerifyStatus are built
        /// the same way.
        /// </summary>
        public static readonly FwuSubcommand BcOtaFlashEraseDone = new FwuSubcommand(Command.Fwu, 0x18, "BC_OTA_FLASH_ERASE_DONE", new PacketType[1]);
        public static readonly FwuSubcommand BcOtaWriteCrc = new FwuSubcommand(Command.Fwu, 0x19, "BC_OTA_WRITE_CRC", new[] {PacketType.Write});
        public static readonly FwuSubcommand BcOtaWriteBlock = new FwuSubcommand(Command.Fwu, 0x1A, "BC_OTA_WRITE_BLOCK", new[] {PacketType.Write});
        public static readonly FwuSubcommand BcOtaWriteBlockPreload = new FwuSubcommand(Command.Fwu, 0x1B, "BC_OTA_WRITE_BLOCK_PRELOAD", new PacketType[1]);
        public static readonly FwuSubcommand BcOtaVerifyStatus = new FwuSubcommand(Command.Fwu, 0x1C, "BC_OTA_VERIFY_STATUS", new PacketType[1]);
        /// <summary>
        /// BcOtaDfuFromSqif lists Event and Write but neither Read nor Reply.
        /// </summary>
        public static readonly FwuSubcommand BcOtaDfuFromSqif = new FwuSubcommand(Command.Fwu, 0x1D, "BC_OTA_DFU_FROM_SQIF", new[] {PacketType.Event, PacketType.Write});
        /// <summary>
        /// The order of elements differs between entries, for example Write, Read, Reply here and
        /// Read, Reply elsewhere. Only code that checks membership treats such lists alike.
        /// </summary>
        public static readonly FwuSubcommand BcOtaSoftwareVersion = new FwuSubcommand(Command.Fwu, 0x1E, "BC_OTA_SOFTWARE_VERSION", new[] {PacketType.Write, PacketType.Read, PacketType.Reply});
        public static readonly FwuSubcommand BcOtaDfuDownloadInProgress = new FwuSubcommand(Command.Fwu, 0x1F, "BC_OTA_DFU_DOWNLOAD_IN_PROGRESS", new[] {PacketType.Read, PacketType.Reply});
        /// <summary>
        /// Ids jump from 0x1F to 0x28 here, then run from 0x28 to 0x2A.
        /// </summary>
        public static readonly FwuSubcommand NfcUpdateInfoBtNameCmd = new FwuSubcommand(Command.Fwu, 0x28, "NFC_UPDATE_INFO_BT_NAME_CMD", new[] {PacketType.Read, PacketType.Reply});
        public static readonly FwuSubcommand NfcUpdateInfoBtAddressCmd = new FwuSubcommand(Command.Fwu, 0x29, "NFC_UPDATE_INFO_BT_ADDRESS_CMD", new[] {PacketType.Read, PacketType.Reply});
        public static readonly FwuSubcommand NfcUpdateTagCmd = new FwuSubcommand(Command.Fwu, 0x2A, "NFC_UPDATE_TAG_CMD", new[] {PacketType.Read, PacketType.Reply});
        /// <summary>
        /// Ids jump from 0x2A to 0x2D.
        /// </summary>
        public static readonly FwuSubcommand BcOtaSelectPartition = new FwuSubcommand(Command.Fwu, 0x2D, "BC_OTA_SELECT_PARTITION", new[] {PacketType.Read, PacketType.Reply, PacketType.Write});
        /// <summary>
        /// UpdateInProgress, id 0x32, lists all four packet types, like ModeReq.
        /// </summary>
        public static readonly FwuSubcommand UpdateInProgress = new FwuSubcommand(Command.Fwu, 0x32, "UPDATE_IN_PROGRESS", new[] {PacketType.Read, PacketType.Event, PacketType.Reply, PacketType.Write});
        /// <summary>
        /// Ids jump from 0x32 to 0x34, and 0x35 below is the highest id in this class.
        /// </summary>
        public static readonly FwuSubcommand FirmwareUpgradeLock = new FwuSubcommand(Command.Fwu, 0x34, "FIRMWARE_UPGRADE_LOCK", new[] {PacketType.Read, PacketType.Reply, PacketType.Write});
        public static readonly FwuSubcommand CheckFuotaStartConditions = new FwuSubcommand(Command.Fwu, 0x35, "CHECK_FUOTA_START_CONDITIONS", new[] {PacketType.Read, PacketType.Reply});
    }
}
