/*
 * Defines the subcommands of Command.Log as fixed static instances behind a private constructor.
 * Status at 0x00 is the only entry listing Write, Read and Reply. The five entries from 0x01 to
 * 0x05 list Event alone, with no Read, Write or Reply.
 */
using System;


namespace RennoRo.Sdk.LanvaRen
{
    public class LogSubcommand : Subcommand
    {
        // Constructor

        private LogSubcommand(Command command, int id, String name, PacketType[] supportedAttributes) :
                    base(command, id, name, supportedAttributes)
        { }


        // Subcommands

        public static readonly LogSubcommand Status = new LogSubcommand(Command.Log, 0x00,
                                                 "STATUS", new PacketType[] { PacketType.Write,PacketType.Read,PacketType.Reply });

        /// <summary>
        /// EventBool through EventInt2, ids 0x01 to 0x04, differ only by id and wire name. Each has
        /// the same single Event type.
        /// </summary>
        public static readonly LogSubcommand EventBool = new LogSubcommand(Command.Log, 0x01,
                                                 "EVENT_BOOL", new PacketType[] { PacketType.Event });

        public static readonly LogSubcommand EventByte = new LogSubcommand(Command.Log, 0x02,
                                                 "EVENT_BYTE", new PacketType[] { PacketType.Event });

        public static readonly LogSubcommand EventInt = new LogSubcommand(Command.Log, 0x03,
                                                 "EVENT_INT", new PacketType[] { PacketType.Event });

        public static readonly LogSubcommand EventInt2 = new LogSubcommand(Command.Log, 0x04,
                                                 "EVENT_INT2", new PacketType[] { PacketType.Event });

        /// <summary>
        /// EventButtonInteraction at 0x05 is the highest id used here.
        /// </summary>
        public static readonly LogSubcommand EventButtonInteraction = new LogSubcommand(Command.Log, 0x05,
                                                 "EVENT_BUTTON_INTERACTION", new PacketType[] { PacketType.Event });

    }
}
