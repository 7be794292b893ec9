/*
 * Defines the subcommands of Command.ConfigExt as static instances of a class whose constructor is
 * private, so code outside the class cannot create more of them. Each entry ties the command to a
 * numeric id from 0x01 to 0x0B, an upper-snake wire name and the packet types it is listed for.
 * All eleven list Read, Write and Reply, so each can be read as well as written.
 */
using System;


namespace RennoRo.Sdk.LanvaRen
{
    /// <summary>
    /// The class overrides nothing from the base. Every member is a static readonly field,
    /// initialized in declaration order before first use, so callers share these same references
    /// rather than getting new objects.
    /// </summary>
    public class ConfigExtSubcommand : Subcommand
    {
        // Constructor

        private ConfigExtSubcommand(Command command, int id, String name, PacketType[] supportedAttributes) :
                    base(command, id, name, supportedAttributes)
        { }


        // Subcommands

        public static readonly ConfigExtSubcommand VoiceControlSettingsEnt1 = new ConfigExtSubcommand(Command.ConfigExt, 0x01,
                                                 "VOICE_CONTROL_SETTINGS_ENT_1", new PacketType[] { PacketType.Read,PacketType.Write,PacketType.Reply });

        /// <summary>
        /// Ids here rise one step at a time from 0x01, and no two fields share an id. The next
        /// unused id above the highest is 0x0C.
        /// </summary>
        public static readonly ConfigExtSubcommand HeadsetConfigurationsEnt2 = new ConfigExtSubcommand(Command.ConfigExt, 0x02,
                                                 "HEADSET_CONFIGURATIONS_ENT_2", new PacketType[] { PacketType.Read,PacketType.Write,PacketType.Reply });

        public static readonly ConfigExtSubcommand PerformConfigurationsEnt3 = new ConfigExtSubcommand(Command.ConfigExt, 0x03,
                                                 "PERFORM_CONFIGURATIONS_ENT_3", new PacketType[] { PacketType.Read,PacketType.Write,PacketType.Reply });

        /// <summary>
        /// StandbyMode at 0x04 starts a run of three standby entries, 0x04 to 0x06, each with its
        /// own id and wire name.
        /// </summary>
        public static readonly ConfigExtSubcommand StandbyMode = new ConfigExtSubcommand(Command.ConfigExt, 0x04,
                                                 "STANDBY_MODE", new PacketType[] { PacketType.Read,PacketType.Write,PacketType.Reply });

        public static readonly ConfigExtSubcommand StandbyModeInterval = new ConfigExtSubcommand(Command.ConfigExt, 0x05,
                                                 "STANDBY_MODE_INTERVAL", new PacketType[] { PacketType.Read,PacketType.Write,PacketType.Reply });

        public static readonly ConfigExtSubcommand StandbyModeMonitorConfig = new ConfigExtSubcommand(Command.ConfigExt, 0x06,
                                                 "STANDBY_MODE_MONITOR_CONFIG", new PacketType[] { PacketType.Read,PacketType.Write,PacketType.Reply });

        public static readonly ConfigExtSubcommand DisplayPortAltMode = new ConfigExtSubcommand(Command.ConfigExt, 0x07,
                                                 "DISPLAY_PORT_ALT_MODE", new PacketType[] { PacketType.Read,PacketType.Write,PacketType.Reply });

        public static readonly ConfigExtSubcommand AugmentedHearingMode = new ConfigExtSubcommand(Command.ConfigExt, 0x08,
                                                 "AUGMENTED_HEARING_MODE", new PacketType[] { PacketType.Read,PacketType.Write,PacketType.Reply });

        public static readonly ConfigExtSubcommand NaturalHearthroughLevel = new ConfigExtSubcommand(Command.ConfigExt, 0x09,
                                                 "NATURAL_HEARTHROUGH_LEVEL", new PacketType[] { PacketType.Read,PacketType.Write,PacketType.Reply });

        /// <summary>
        /// Lists the types in the order Read, Reply, Write, unlike its neighbours. The set of types
        /// is the same, so a check by membership treats it like the other entries.
        /// </summary>
        public static readonly ConfigExtSubcommand MysoundCompressionBand = new ConfigExtSubcommand(Command.ConfigExt, 0x0A,
                                                 "MYSOUND_COMPRESSION_BAND", new PacketType[] { PacketType.Read,PacketType.Reply,PacketType.Write });

        /// <summary>
        /// Last entry and highest id in this class, 0x0B.
        /// </summary>
        public static readonly ConfigExtSubcommand SingleStreamProtocol = new ConfigExtSubcommand(Command.ConfigExt, 0x0B,
                                                 "SINGLE_STREAM_PROTOCOL", new PacketType[] { PacketType.Read,PacketType.Write,PacketType.Reply });

    }
}
