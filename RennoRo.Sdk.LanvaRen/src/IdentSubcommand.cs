/*
 * Defines the subcommands of Command.Ident as static instances of a class with a private
 * constructor, so the set is closed to outside code. Each entry pairs an id with a wire name and
 * the packet types it is listed for. Ids go from 0x00 to 0x30, and no entry uses 0x0A. Most
 * entries list Read and Reply alone, so they are read and never written through this class; two
 * exceptions are noted at their fields.
 */
using System;


namespace RennoRo.Sdk.LanvaRen
{
    /// <summary>
    /// The field names do not always match the strings passed to the base. DeviceName goes out as
    /// "NAME", and short wire names such as "PID" and "EXT_SN" are used as they stand, so the
    /// string, not the field name, is what the base receives.
    /// </summary>
    public class IdentSubcommand : Subcommand
    {
        // Constructor

        private IdentSubcommand(Command command, int id, String name, PacketType[] supportedAttributes) :
                    base(command, id, name, supportedAttributes)
        { }


        // Subcommands

        public static readonly IdentSubcommand DeviceName = new IdentSubcommand(Command.Ident, 0x00,
                                                 "NAME", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// The device's serial number; its wire name is "ID".
        /// </summary>
        public static readonly IdentSubcommand SerialNumber = new IdentSubcommand(Command.Ident, 0x01,
                                                 "ID", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// Id 0x02 follows the serial-number entry at 0x01, with the same Read and Reply set.
        /// </summary>
        public static readonly IdentSubcommand Type = new IdentSubcommand(Command.Ident, 0x02,
                                                 "TYPE", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// This is one of several version entries; the others are Version1 at 0x0E, VersionReq at
        /// 0x12, FwuVersion at 0x20 and VaasVersion at 0x2E, each with its own id and wire name.
        /// </summary>
        public static readonly IdentSubcommand Version = new IdentSubcommand(Command.Ident, 0x03,
                                                 "VERSION", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// The one entry here that lists Event as well as Read and Reply. With BluetoothName, it is
        /// one of two entries whose set holds three types.
        /// </summary>
        public static readonly IdentSubcommand ConHeadsetName = new IdentSubcommand(Command.Ident, 0x04,
                                                 "CON_HEADSET_NAME", new PacketType[] { PacketType.Read,PacketType.Reply,PacketType.Event });

        /// <summary>
        /// Follows ConHeadsetName at 0x05 but lists only Read and Reply, without Event.
        /// </summary>
        public static readonly IdentSubcommand ConHeadsetAddr = new IdentSubcommand(Command.Ident, 0x05,
                                                 "CON_HEADSET_ADDR", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// LanguagePackVersion at 0x06 and LanguagePackRegion at 0x07 form a pair, and
        /// TunesPackVersion at 0x21 and TunesPackRegion at 0x22 repeat that pair under tunes names.
        /// </summary>
        public static readonly IdentSubcommand LanguagePackVersion = new IdentSubcommand(Command.Ident, 0x06,
                                                 "LANGUAGE_PACK_VERSION", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand LanguagePackRegion = new IdentSubcommand(Command.Ident, 0x07,
                                                 "LANGUAGE_PACK_REGION", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// AvailableLanguages at 0x08 has a tunes-named match in AvailableTunesLanguages at 0x23,
        /// as LanguageConfiguredAndUsed at 0x1D does in TunesLanguageConfiguredAndUsed at 0x24.
        /// </summary>
        public static readonly IdentSubcommand AvailableLanguages = new IdentSubcommand(Command.Ident, 0x08,
                                                 "AVAILABLE_LANGUAGES", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// Id 0x09. The next entry jumps to 0x0B, and no field in this class is declared with 0x0A.
        /// </summary>
        public static readonly IdentSubcommand GraphicsVersion = new IdentSubcommand(Command.Ident, 0x09,
                                                 "GRAPHICS_VERSION", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// AvailableEhooks at 0x0B is followed by AutoEhook at 0x0F and AttachedHpEhook at 0x1E.
        /// All three list Read and Reply only.
        /// </summary>
        public static readonly IdentSubcommand AvailableEhooks = new IdentSubcommand(Command.Ident, 0x0B,
                                                 "AVAILABLE_EHOOKS", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// RemoteName at 0x0C and RemoteNameUpdate at 0x1C are separate entries with different ids
        /// and wire names, despite the similar field names.
        /// </summary>
        public static readonly IdentSubcommand RemoteName = new IdentSubcommand(Command.Ident, 0x0C,
                                                 "REMOTE_NAME", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand CallManagerVersion = new IdentSubcommand(Command.Ident, 0x0D,
                                                 "CALL_MANAGER_VERSION", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// Version1 at 0x0E is a separate id from Version at 0x03. Its wire name "VERSION1" has no
        /// underscore before the digit.
        /// </summary>
        public static readonly IdentSubcommand Version1 = new IdentSubcommand(Command.Ident, 0x0E,
                                                 "VERSION1", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand AutoEhook = new IdentSubcommand(Command.Ident, 0x0F,
                                                 "AUTO_EHOOK", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand AvailableSoftphones = new IdentSubcommand(Command.Ident, 0x10,
                                                 "AVAILABLE_SOFTPHONES", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// Pid at 0x11 and DfuPid at 0x13 are separate entries, with VersionReq at 0x12 between
        /// them.
        /// </summary>
        public static readonly IdentSubcommand Pid = new IdentSubcommand(Command.Ident, 0x11,
                                                 "PID", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand VersionReq = new IdentSubcommand(Command.Ident, 0x12,
                                                 "VERSION_REQ", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand DfuPid = new IdentSubcommand(Command.Ident, 0x13,
                                                 "DFU_PID", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// FwuProtocol at 0x14 and FwuVersion at 0x20 are the two entries whose wire names begin
        /// with FWU.
        /// </summary>
        public static readonly IdentSubcommand FwuProtocol = new IdentSubcommand(Command.Ident, 0x14,
                                                 "FWU_PROTOCOL", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand AudioName = new IdentSubcommand(Command.Ident, 0x15,
                                                 "AUDIO_NAME", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand BuildInfo = new IdentSubcommand(Command.Ident, 0x16,
                                                 "BUILD_INFO", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// The only entry in this class that lists Write next to Read and Reply, so this name is
        /// the one value here marked as writable.
        /// </summary>
        public static readonly IdentSubcommand BluetoothName = new IdentSubcommand(Command.Ident, 0x17,
                                                 "BLUETOOTH_NAME", new PacketType[] { PacketType.Read,PacketType.Write,PacketType.Reply });

        /// <summary>
        /// SupportedHeadsetCount at 0x18 is followed directly by SupportedHeadsetName at 0x19. Both
        /// list Read and Reply only.
        /// </summary>
        public static readonly IdentSubcommand SupportedHeadsetCount = new IdentSubcommand(Command.Ident, 0x18,
                                                 "SUPPORTED_HEADSET_COUNT", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand SupportedHeadsetName = new IdentSubcommand(Command.Ident, 0x19,
                                                 "SUPPORTED_HEADSET_NAME", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand AvailableRingtones = new IdentSubcommand(Command.Ident, 0x1A,
                                                 "AVAILABLE_RINGTONES", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// Ringtone at 0x1B, like AvailableRingtones at 0x1A just before it, lists no Write type.
        /// </summary>
        public static readonly IdentSubcommand Ringtone = new IdentSubcommand(Command.Ident, 0x1B,
                                                 "RINGTONE", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand RemoteNameUpdate = new IdentSubcommand(Command.Ident, 0x1C,
                                                 "REMOTE_NAME_UPDATE", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand LanguageConfiguredAndUsed = new IdentSubcommand(Command.Ident, 0x1D,
                                                 "LANGUAGE_CONFIGURED_AND_USED", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand AttachedHpEhook = new IdentSubcommand(Command.Ident, 0x1E,
                                                 "ATTACHED_HP_EHOOK", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// Id 0x1F. From here, ids continue one step at a time into 0x20 and beyond without a gap.
        /// </summary>
        public static readonly IdentSubcommand AutoPermutation = new IdentSubcommand(Command.Ident, 0x1F,
                                                 "AUTO_PERMUTATION", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand FwuVersion = new IdentSubcommand(Command.Ident, 0x20,
                                                 "FWU_VERSION", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand TunesPackVersion = new IdentSubcommand(Command.Ident, 0x21,
                                                 "TUNES_PACK_VERSION", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand TunesPackRegion = new IdentSubcommand(Command.Ident, 0x22,
                                                 "TUNES_PACK_REGION", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand AvailableTunesLanguages = new IdentSubcommand(Command.Ident, 0x23,
                                                 "AVAILABLE_TUNES_LANGUAGES", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand TunesLanguageConfiguredAndUsed = new IdentSubcommand(Command.Ident, 0x24,
                                                 "TUNES_LANGUAGE_CONFIGURED_AND_USED", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// The entries from DectModel at 0x25 through WlanIpv6 at 0x30 run without gaps. The next
        /// id past the highest used here is 0x31.
        /// </summary>
        public static readonly IdentSubcommand DectModel = new IdentSubcommand(Command.Ident, 0x25,
                                                 "DECT_MODEL", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand UsbOs = new IdentSubcommand(Command.Ident, 0x26,
                                                 "USB_OS", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand PrimHsType = new IdentSubcommand(Command.Ident, 0x27,
                                                 "PRIM_HS_TYPE", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// ExtSn at 0x28 has a separate id from SerialNumber at 0x01. The wire name "EXT_SN" is
        /// used as it stands.
        /// </summary>
        public static readonly IdentSubcommand ExtSn = new IdentSubcommand(Command.Ident, 0x28,
                                                 "EXT_SN", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand UsbHostId = new IdentSubcommand(Command.Ident, 0x29,
                                                 "USB_HOST_ID", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// EthernetIpv4 at 0x2A and WlanIpv4 at 0x2B are matched by EthernetIpv6 at 0x2F and
        /// WlanIpv6 at 0x30. SkuId, TargetBuildInfo and VaasVersion sit between the two pairs.
        /// </summary>
        public static readonly IdentSubcommand EthernetIpv4 = new IdentSubcommand(Command.Ident, 0x2A,
                                                 "ETHERNET_IPV4", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand WlanIpv4 = new IdentSubcommand(Command.Ident, 0x2B,
                                                 "WLAN_IPV4", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand SkuId = new IdentSubcommand(Command.Ident, 0x2C,
                                                 "SKU_ID", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand TargetBuildInfo = new IdentSubcommand(Command.Ident, 0x2D,
                                                 "TARGET_BUILD_INFO", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand VaasVersion = new IdentSubcommand(Command.Ident, 0x2E,
                                                 "VAAS_VERSION", new PacketType[] { PacketType.Read,PacketType.Reply });

        public static readonly IdentSubcommand EthernetIpv6 = new IdentSubcommand(Command.Ident, 0x2F,
                                                 "ETHERNET_IPV6", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// Highest id in this class, 0x30.
        /// </summary>
        public static readonly IdentSubcommand WlanIpv6 = new IdentSubcommand(Command.Ident, 0x30,
                                                 "WLAN_IPV6", new PacketType[] { PacketType.Read,PacketType.Reply });

    }
}
