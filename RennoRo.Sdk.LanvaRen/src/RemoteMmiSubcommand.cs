/*
 * Defines the subcommands of Command.RemoteMmi as fixed static instances whose constructor is
 * private. Ids run from 0x00 to 0x0B without gaps. Only GetAppId, FeatureStatus and
 * FeatureLedStatus list Read and Reply. ButtonEvent and ButtonEventUnsolicited list Event alone,
 * and the other seven entries list Write alone.
 */
using System;


namespace RennoRo.Sdk.LanvaRen
{
    public class RemoteMmiSubcommand : Subcommand
    {
        // Constructor

        private RemoteMmiSubcommand(Command command, int id, String name, PacketType[] supportedAttributes) :
                    base(command, id, name, supportedAttributes)
        { }


        // Subcommands

        public static readonly RemoteMmiSubcommand GetAppId = new RemoteMmiSubcommand(Command.RemoteMmi, 0x00,
                                                 "GET_APP_ID", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// ReleaseAppId at 0x01 lists Write only, while GetAppId at 0x00 lists Read and Reply.
        /// </summary>
        public static readonly RemoteMmiSubcommand ReleaseAppId = new RemoteMmiSubcommand(Command.RemoteMmi, 0x01,
                                                 "RELEASE_APP_ID", new PacketType[] { PacketType.Write });

        /// <summary>
        /// GetFocus lists Write, not Read, despite the Get in its name. ReleaseFocus at 0x03 is
        /// listed the same way.
        /// </summary>
        public static readonly RemoteMmiSubcommand GetFocus = new RemoteMmiSubcommand(Command.RemoteMmi, 0x02,
                                                 "GET_FOCUS", new PacketType[] { PacketType.Write });

        public static readonly RemoteMmiSubcommand ReleaseFocus = new RemoteMmiSubcommand(Command.RemoteMmi, 0x03,
                                                 "RELEASE_FOCUS", new PacketType[] { PacketType.Write });

        /// <summary>
        /// ButtonEvent at 0x04 and ButtonEventUnsolicited at 0x05 share the single Event type and
        /// differ only in id and wire name.
        /// </summary>
        public static readonly RemoteMmiSubcommand ButtonEvent = new RemoteMmiSubcommand(Command.RemoteMmi, 0x04,
                                                 "BUTTON_EVENT", new PacketType[] { PacketType.Event });

        public static readonly RemoteMmiSubcommand ButtonEventUnsolicited = new RemoteMmiSubcommand(Command.RemoteMmi, 0x05,
                                                 "BUTTON_EVENT_UNSOLICITED", new PacketType[] { PacketType.Event });

        public static readonly RemoteMmiSubcommand SetButtonLed = new RemoteMmiSubcommand(Command.RemoteMmi, 0x06,
                                                 "SET_BUTTON_LED", new PacketType[] { PacketType.Write });

        public static readonly RemoteMmiSubcommand FeatureStatus = new RemoteMmiSubcommand(Command.RemoteMmi, 0x07,
                                                 "FEATURE_STATUS", new PacketType[] { PacketType.Read,PacketType.Reply });

        /// <summary>
        /// GetLedFocus at 0x08 and ReleaseLedFocus at 0x09 match GetFocus and ReleaseFocus, each
        /// with its own id. All four list Write only.
        /// </summary>
        public static readonly RemoteMmiSubcommand GetLedFocus = new RemoteMmiSubcommand(Command.RemoteMmi, 0x08,
                                                 "GET_LED_FOCUS", new PacketType[] { PacketType.Write });

        public static readonly RemoteMmiSubcommand ReleaseLedFocus = new RemoteMmiSubcommand(Command.RemoteMmi, 0x09,
                                                 "RELEASE_LED_FOCUS", new PacketType[] { PacketType.Write });

        public static readonly RemoteMmiSubcommand SetLed = new RemoteMmiSubcommand(Command.RemoteMmi, 0x0A,
                                                 "SET_LED", new PacketType[] { PacketType.Write });

        /// <summary>
        /// FeatureLedStatus at 0x0B has the highest id here and lists Read and Reply, like
        /// FeatureStatus at 0x07.
        /// </summary>
        public static readonly RemoteMmiSubcommand FeatureLedStatus = new RemoteMmiSubcommand(Command.RemoteMmi, 0x0B,
                                                 "FEATURE_LED_STATUS", new PacketType[] { PacketType.Read,PacketType.Reply });

    }
}
