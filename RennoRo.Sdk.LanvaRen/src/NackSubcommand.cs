/*
 * Lists the error codes carried under Command.Nack as fixed static instances whose constructor is
 * private. Every entry lists Reply as its only packet type. NoErrorCode takes 0x00, and the other
 * fifteen fill 0xF1 through 0xFF one step apart, so 0x01 to 0xF0 are unused. Every id stays within
 * 0x00 to 0xFF.
 */
using System;


namespace RennoRo.Sdk.LanvaRen
{
    /// <summary>
    /// The ids here are codes placed at the top of the range rather than a sequence counted from
    /// zero. The one unused value directly below the run is 0xF0.
    /// </summary>
    public class NackSubcommand : Subcommand
    {
        // Constructor

        private NackSubcommand(Command command, int id, String name, PacketType[] supportedAttributes) :
                    base(command, id, name, supportedAttributes)
        { }


        // Subcommands

        public static readonly NackSubcommand NoErrorCode = new NackSubcommand(Command.Nack, 0x00,
                                                 "NO_ERROR_CODE", new PacketType[] { PacketType.Reply });

        /// <summary>
        /// TransmitTimeout at 0xF1 opens the run. TransmitFailed at 0xF4 is a different code
        /// despite the similar name.
        /// </summary>
        public static readonly NackSubcommand TransmitTimeout = new NackSubcommand(Command.Nack, 0xF1,
                                                 "TRANSMIT_TIMEOUT", new PacketType[] { PacketType.Reply });

        public static readonly NackSubcommand NoTransport = new NackSubcommand(Command.Nack, 0xF2,
                                                 "NO_TRANSPORT", new PacketType[] { PacketType.Reply });

        public static readonly NackSubcommand BadState = new NackSubcommand(Command.Nack, 0xF3,
                                                 "BAD_STATE", new PacketType[] { PacketType.Reply });

        public static readonly NackSubcommand TransmitFailed = new NackSubcommand(Command.Nack, 0xF4,
                                                 "TRANSMIT_FAILED", new PacketType[] { PacketType.Reply });

        public static readonly NackSubcommand IllegalAddr = new NackSubcommand(Command.Nack, 0xF5,
                                                 "ILLEGAL_ADDR", new PacketType[] { PacketType.Reply });

        /// <summary>
        /// UnknownCmd at 0xF6 and UnknownSubCmd at 0xFF are distinct codes with distinct wire
        /// names.
        /// </summary>
        public static readonly NackSubcommand UnknownCmd = new NackSubcommand(Command.Nack, 0xF6,
                                                 "UNKNOWN_CMD", new PacketType[] { PacketType.Reply });

        public static readonly NackSubcommand FileNotFound = new NackSubcommand(Command.Nack, 0xF7,
                                                 "FILE_NOT_FOUND", new PacketType[] { PacketType.Reply });

        public static readonly NackSubcommand InternalError = new NackSubcommand(Command.Nack, 0xF8,
                                                 "INTERNAL_ERROR", new PacketType[] { PacketType.Reply });

        /// <summary>
        /// ReplyError at 0xF9 is itself listed with Reply as its packet type, like every other
        /// entry here.
        /// </summary>
        public static readonly NackSubcommand ReplyError = new NackSubcommand(Command.Nack, 0xF9,
                                                 "REPLY_ERROR", new PacketType[] { PacketType.Reply });

        public static readonly NackSubcommand IllegalParam = new NackSubcommand(Command.Nack, 0xFA,
                                                 "ILLEGAL_PARAM", new PacketType[] { PacketType.Reply });

        public static readonly NackSubcommand OutOfSequence = new NackSubcommand(Command.Nack, 0xFB,
                                                 "OUT_OF_SEQUENCE", new PacketType[] { PacketType.Reply });

        public static readonly NackSubcommand NoSpace = new NackSubcommand(Command.Nack, 0xFC,
                                                 "NO_SPACE", new PacketType[] { PacketType.Reply });

        public static readonly NackSubcommand AccessDenied = new NackSubcommand(Command.Nack, 0xFD,
                                                 "ACCESS_DENIED", new PacketType[] { PacketType.Reply });

        public static readonly NackSubcommand NoMoreData = new NackSubcommand(Command.Nack, 0xFE,
                                                 "NO_MORE_DATA", new PacketType[] { PacketType.Reply });

        /// <summary>
        /// UnknownSubCmd takes 0xFF, the highest id in this class and the top of the 0x00 to 0xFF
        /// range.
        /// </summary>
        public static readonly NackSubcommand UnknownSubCmd = new NackSubcommand(Command.Nack, 0xFF,
                                                 "UNKNOWN_SUB_CMD", new PacketType[] { PacketType.Reply });

    }
}
