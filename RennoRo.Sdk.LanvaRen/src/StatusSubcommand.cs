/*
 * Defines the status subcommands that belong to Command.Status as static read-only
 * StatusSubcommand instances. Each instance ties an id, an upper-case name and the packet types it
 * supports, and passes them to Subcommand. Because the constructor is private, the list is closed
 * and the fields act as a fixed enumeration. Many entries, including every one from 0x17 onward,
 * are built with new PacketType[1]. That is a single default(PacketType) element rather than a
 * chosen list of types.
 */
namespace RennoRo.Sdk.LanvaRen {
    public class StatusSubcommand : Subcommand {
        /// <summary>
        /// The constructor is private by default and hands all arguments unchanged to the
        /// Subcommand base constructor. Nothing here checks ids or names for repeats or range.
        /// </summary>
        StatusSubcommand(Command command, int id, string name, PacketType[] supportedAttributes) : base(command, id, name, supportedAttributes) {}
        /// <summary>
        /// Ids run without a gap from 0x00 to 0x17. These numbers overlap the ids in FwuSubcommand,
        /// so only the Command value passed to the base tells the two sets apart.
        /// </summary>
        public static readonly StatusSubcommand UsbState = new StatusSubcommand(Command.Status, 0x00, "USB_STATE", new[] {PacketType.Read, PacketType.Event, PacketType.Reply});
        public static readonly StatusSubcommand CallerId = new StatusSubcommand(Command.Status, 0x01, "CALLER_ID", new[] {PacketType.Read, PacketType.Write, PacketType.Reply});
        public static readonly StatusSubcommand HsBattery = new StatusSubcommand(Command.Status, 0x02, "HS_BATTERY", new[] {PacketType.Event, PacketType.Read, PacketType.Reply});
        /// <summary>
        /// HsUndocked lists only Write, with no Reply. HsDocked and RtcNotify follow the same
        /// pattern.
        /// </summary>
        public static readonly StatusSubcommand HsUndocked = new StatusSubcommand(Command.Status, 0x03, "HS_UNDOCKED", new[] {PacketType.Write});
        public static readonly StatusSubcommand EhookMode = new StatusSubcommand(Command.Status, 0x04, "EHOOK_MODE", new[] {PacketType.Read, PacketType.Reply});
        public static readonly StatusSubcommand HsDocked = new StatusSubcommand(Command.Status, 0x05, "HS_DOCKED", new[] {PacketType.Write});
        public static readonly StatusSubcommand AutoOpenHardphone = new StatusSubcommand(Command.Status, 0x06, "AUTO_OPEN_HARDPHONE", new[] {PacketType.Read, PacketType.Reply, PacketType.Write});
        public static readonly StatusSubcommand CurrentState = new StatusSubcommand(Command.Status, 0x07, "CURRENT_STATE", new[] {PacketType.Read, PacketType.Reply});
        /// <summary>
        /// BusyState lists all four packet types, as RtcTime does below, though in a different
        /// order.
        /// </summary>
        public static readonly StatusSubcommand BusyState = new StatusSubcommand(Command.Status, 0x08, "BUSY_STATE", new[] {PacketType.Event, PacketType.Read, PacketType.Reply, PacketType.Write});
        /// <summary>
        /// new PacketType[1] holds one default(PacketType) element, the enum member with underlying
        /// value zero. It still counts as one entry, not as an empty list.
        /// </summary>
        public static readonly StatusSubcommand HsPairing = new StatusSubcommand(Command.Status, 0x09, "HS_PAIRING", new PacketType[1]);
        public static readonly StatusSubcommand HsCallStatus = new StatusSubcommand(Command.Status, 0x0A, "HS_CALL_STATUS", new[] {PacketType.Read, PacketType.Reply});
        /// <summary>
        /// RtcTime has the same members as BusyState in a different order. Only code that tests
        /// membership treats the two the same.
        /// </summary>
        public static readonly StatusSubcommand RtcTime = new StatusSubcommand(Command.Status, 0x0B, "RTC_TIME", new[] {PacketType.Read, PacketType.Reply, PacketType.Write, PacketType.Event});
        public static readonly StatusSubcommand RtcNotify = new StatusSubcommand(Command.Status, 0x0C, "RTC_NOTIFY", new[] {PacketType.Write});
        public static readonly StatusSubcommand RtcCalib = new StatusSubcommand(Command.Status, 0x0D, "RTC_CALIB", new[] {PacketType.Read, PacketType.Write, PacketType.Reply});
        public static readonly StatusSubcommand HsLinkingOrRtcTimeChanged = new StatusSubcommand(Command.Status, 0x0E, "HS_LINKING_OR_RTC_TIME_CHANGED", new PacketType[1]);
        public static readonly StatusSubcommand CsBattery = new StatusSubcommand(Command.Status, 0x0F, "CS_BATTERY", new[] {PacketType.Event, PacketType.Read, PacketType.Reply});
        public static readonly StatusSubcommand DectDensity = new StatusSubcommand(Command.Status, 0x10, "DECT_DENSITY", new[] {PacketType.Event, PacketType.Read, PacketType.Reply});
        public static readonly StatusSubcommand DectErrorCounters = new StatusSubcommand(Command.Status, 0x11, "DECT_ERROR_COUNTERS", new[] {PacketType.Event, PacketType.Read, PacketType.Reply});
        /// <summary>
        /// FwuState, Nmc and Sdk are each built with a single default element.
        /// </summary>
        public static readonly StatusSubcommand FwuState = new StatusSubcommand(Command.Status, 0x12, "FWU_STATE", new PacketType[1]);
        public static readonly StatusSubcommand AncNoiseLevel = new StatusSubcommand(Command.Status, 0x13, "ANC_NOISE_LEVEL", new[] {PacketType.Read, PacketType.Reply});
        public static readonly StatusSubcommand Nmc = new StatusSubcommand(Command.Status, 0x14, "NMC", new PacketType[1]);
        public static readonly StatusSubcommand Sdk = new StatusSubcommand(Command.Status, 0x15, "SDK", new PacketType[1]);
        public static readonly StatusSubcommand WearSensors = new StatusSubcommand(Command.Status, 0x16, "WEAR_SENSORS", new[] {PacketType.Read, PacketType.Reply});
        public static readonly StatusSubcommand Camera = new StatusSubcommand(Command.Status, 0x17, "CAMERA", new PacketType[1]);
        /// <summary>
        /// Id 0x18 has no field, so the sequence jumps from 0x17 to 0x19.
        /// </summary>
        public static readonly StatusSubcommand Network = new StatusSubcommand(Command.Status, 0x19, "NETWORK", new PacketType[1]);
        /// <summary>
        /// Id 0x1A has no field, so the sequence jumps from 0x19 to 0x1B.
        /// </summary>
        public static readonly StatusSubcommand WlanConnection = new StatusSubcommand(Command.Status, 0x1B, "WLAN_CONNECTION", new PacketType[1]);
        /// <summary>
        /// From here through 0x28 the ids are contiguous, and every entry uses the one-element
        /// default array.
        /// </summary>
        public static readonly StatusSubcommand GnBtScan = new StatusSubcommand(Command.Status, 0x1C, "GN_BT_SCAN", new PacketType[1]);
        public static readonly StatusSubcommand GnBtConnect = new StatusSubcommand(Command.Status, 0x1D, "GN_BT_CONNECT", new PacketType[1]);
        public static readonly StatusSubcommand GnBtGetDeviceStatus = new StatusSubcommand(Command.Status, 0x1E, "GN_BT_GET_DEVICE_STATUS", new PacketType[1]);
        public static readonly StatusSubcommand GnBtGetDeviceList = new StatusSubcommand(Command.Status, 0x1F, "GN_BT_GET_DEVICE_LIST", new PacketType[1]);
        public static readonly StatusSubcommand GnBtSwitchActiveDevice = new StatusSubcommand(Command.Status, 0x20, "GN_BT_SWITCH_ACTIVE_DEVICE", new PacketType[1]);
        public static readonly StatusSubcommand GnBtGetPairedList = new StatusSubcommand(Command.Status, 0x21, "GN_BT_GET_PAIRED_LIST", new PacketType[1]);
        public static readonly StatusSubcommand GnBtRemovePairedAddr = new StatusSubcommand(Command.Status, 0x22, "GN_BT_REMOVE_PAIRED_ADDR", new PacketType[1]);
        public static readonly StatusSubcommand GnBtGetDeviceName = new StatusSubcommand(Command.Status, 0x23, "GN_BT_GET_DEVICE_NAME", new PacketType[1]);
        public static readonly StatusSubcommand GnBtSetLinkType = new StatusSubcommand(Command.Status, 0x24, "GN_BT_SET_LINK_TYPE", new PacketType[1]);
        public static readonly StatusSubcommand GnBtGetLinkType = new StatusSubcommand(Command.Status, 0x25, "GN_BT_GET_LINK_TYPE", new PacketType[1]);
        public static readonly StatusSubcommand Jabraplus = new StatusSubcommand(Command.Status, 0x26, "JABRAPLUS", new PacketType[1]);
        public static readonly StatusSubcommand FwuProgress = new StatusSubcommand(Command.Status, 0x27, "FWU_PROGRESS", new PacketType[1]);
        /// <summary>
        /// 0x28 is the highest id in this class. FwuSubcommand also uses 0x28, so an id alone does
        /// not identify a subcommand across the two classes without its Command.
        /// </summary>
        public static readonly StatusSubcommand HumanPresence = new StatusSubcommand(Command.Status, 0x28, "HUMAN_PRESENCE", new PacketType[1]);
    }
}
