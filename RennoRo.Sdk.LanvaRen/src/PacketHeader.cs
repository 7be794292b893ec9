/*
 * Models a packet header and parses it from raw bytes. Read decodes the fields, decides whether a
 * subcommand byte is present, and passes the derived payload length to the constructor, which
 * recomputes the header size and total length. The Create methods build answers by swapping the
 * two addresses and keeping the packet id.
 */
using System;
using RennoRo.Sdk.LanvaRen.Utilities;

namespace RennoRo.Sdk.LanvaRen
{
    public class PacketHeader
    {
        public const byte DefaultHeaderSize = 6;
        private const byte AckHeaderSize = 5;
        
        public PacketHeader(Address destination, Address source, PacketId packetId, PacketType type, Subcommand subcommand, byte dataLength)
        {
            Destination = destination;
            Source = source;
            PacketId = packetId;
            Type = type;
            Subcommand = subcommand;
            DataLength = dataLength;
            // An empty subcommand means no subcommand byte is sent, so the header is 5 bytes
            // instead of 6.
            Size = Subcommand.IsEmpty ? AckHeaderSize : DefaultHeaderSize;
            // Total length is header plus payload, e.g. 6 + 2 = 8; the byte cast wraps sums above
            // 255.
            PacketLength = (byte) (Size + dataLength);
        }

        public PacketHeader(Address destination, Address source, PacketId packetId, PacketType type, Subcommand subcommand) : this(destination, source, packetId, type, subcommand, 0)
        {
        }

        public static PacketHeader Read(byte[] bytes)
        {
            if (bytes == null) throw new ArgumentNullException(nameof(bytes));

            if (bytes.Length < AckHeaderSize)
            {
                throw new InvalidHeaderException($"Invalid GNP packet header. A GNP packet header must consist of at least {AckHeaderSize} bytes.");
            }

            Address destination = Address.Get(bytes[0]);
            Address source = Address.Get(bytes[1]);
            PacketId packetId = new PacketId(bytes[2]);
            // Byte 3 packs the type into its top two bits and the length into its low six, so
            // lengths run from 0 to 63; e.g. 0x48 gives type bits 0x40 and length 8. The type bits
            // are cast without shifting.
            PacketType packetType = (PacketType)(bytes[3] & 0b11000000);
            int packetLength = bytes[3] & 0b00111111;
            Command command = Command.Get(bytes[4]);
            if (command != Command.Ack && packetLength > AckHeaderSize && bytes.Length < DefaultHeaderSize)
            {
                throw new InvalidHeaderException($"Invalid GNP packet header. The stated length {packetLength} needs a subcommand byte the {bytes.Length} bytes don't hold.");
            }
            // A subcommand byte is read only for non-Ack commands whose length exceeds 5; an Ack,
            // or a length of 5 or less, gets an empty subcommand and a 5-byte header.
            Subcommand subcommand = command != Command.Ack && packetLength > AckHeaderSize ? command.GetSubcommand(bytes[5]) : new EmptySubcommand(command);
            
            var headerSize = subcommand.IsEmpty ? AckHeaderSize : DefaultHeaderSize;
            // E.g. length 8 with a subcommand leaves 8 - 6 = 2 payload bytes, while length 3 would
            // leave -3.
            var dataLength = packetLength - headerSize;
            if (dataLength < 0)
            {
                throw new InvalidHeaderException($"Invalid GNP packet header. The stated length {packetLength} is smaller than the header size {headerSize}.");
            }

            return new PacketHeader(destination, source, packetId, packetType, subcommand, (byte) dataLength);
        }

        public Address Destination { get; private set; }
        public Address Source { get; private set; }
        public PacketType Type { get; }
        public Subcommand Subcommand { get; }
        public byte PacketLength { get; }
        public byte Size { get; }
        public byte DataLength { get; }

        public bool EmptyPacket => DataLength == 0;
        public PacketId PacketId { get; }
        public Command Command => Subcommand.Command;

        internal PacketHeader CreateReply(PacketData data)
        {
            // Keeping the request's id, with the addresses swapped, lets the peer match this reply
            // to its request.
            return new PacketHeader(Source, Destination, PacketId, PacketType.Reply, Subcommand, data.Length);
        }

        internal PacketHeader CreateAck()
        {
            return new PacketHeader(Source, Destination, PacketId, PacketType.Reply, Subcommand.Ack, 0);
        }

        internal PacketHeader CreateNack(NackSubcommand nack)
        {
            return new PacketHeader(Source, Destination, PacketId, PacketType.Reply, nack, 0);
        }
        
        public override string ToString()
        {
            return $"Cmd: 0x{Command.Id:X02}, Subcmd: 0x{Subcommand.Id:X02}, DstAddr: {Destination}, SrcAddr: {Source}, Type: {Type}";
        }
    }
}
