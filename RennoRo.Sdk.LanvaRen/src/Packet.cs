/*
 * A protocol packet: a PacketHeader plus PacketData, built either by factory methods for outgoing
 * requests or by Read from received bytes, and turned back into wire bytes by GetBytes. Outgoing
 * read and write packets start with an unset id that a dispatcher fills through EnsureId before
 * sending, while event packets keep the fixed event id. CreateReply, Ack and Nack derive answer
 * packets from this packet's header.
 */
namespace RennoRo.Sdk.LanvaRen;

using System;
using DataTypes;

public class Packet
{
    public Packet(PacketHeader header, PacketData data)
    {
        Header = header;
        Data = data;
    }

    public Packet(PacketHeader header) : this(header, PacketData.Empty)
    {
    }

    public Packet(
        Address destination,
        Address source,
        PacketId packetId,
        PacketType type,
        Subcommand subcommand)
        : this(new(destination, source, packetId, type, subcommand), PacketData.Empty)
    { }

    /// <summary>
    /// Hands data.Length to the header so the header's length fields match the payload it travels
    /// with.
    /// </summary>
    public Packet(
        Address destination,
        Address source,
        PacketId packetId,
        PacketType type,
        Subcommand subcommand,
        PacketData data)
        : this(new(
            destination,
            source,
            packetId,
            type,
            subcommand,
            data.Length),
            data)
    { }

    public static Packet CreateReadPacket(
        Subcommand subcommand,
        Address destination
    ) => CreateReadPacket(subcommand, destination, PacketData.Empty);

    /// <summary>
    /// Every factory here uses Address.Pc as the source address.
    /// </summary>
    public static Packet CreateReadPacket(
        Subcommand subcommand,
        Address destination,
        PacketData data
    ) => new Packet(
            destination,
            Address.Pc,
            PacketId.Unset(),
            PacketType.Read,
            subcommand,
            data);

    public static Packet CreateWritePacket(
        Subcommand subcommand,
        Address destination
    ) => CreateWritePacket(subcommand, destination, PacketData.Empty);

    public static Packet CreateWritePacket(
        Subcommand subcommand,
        Address destination,
        PacketData data
    ) => new Packet(
            destination,
            Address.Pc,
            PacketId.Unset(),
            PacketType.Write,
            subcommand,
            data);

    public static Packet CreateEventPacket(
        Subcommand subcommand,
        Address destination
    ) => CreateEventPacket(subcommand, destination, PacketData.Empty);

    public static Packet CreateEventPacket(
    Subcommand subcommand,
    Address destination,
    PacketData data
    ) => new Packet(
            destination,
            Address.Pc,
            PacketId.EventId,
            PacketType.Event,
            subcommand,
            data);

    /// <summary>
    /// Bytes after the header fill a buffer of the header's DataLength; if fewer arrive the rest
    /// stays zero, e.g. Size 6, DataLength 4 and 8 input bytes copy 2 bytes and leave 2 zeros, and
    /// input shorter than the header copies nothing.
    /// </summary>
    public static Packet Read(byte[] bytes)
    {
        var header = PacketHeader.Read(bytes);

        if (header.EmptyPacket)
        {
            return new Packet(header);
        }

        var data = new byte[header.DataLength];
        int availableDataLength = bytes.Length - header.Size;

        int copyLength = Math.Min(header.DataLength, availableDataLength);

        if (copyLength > 0)
        {
            Array.Copy(bytes, header.Size, data, 0, copyLength);
        }
        return new Packet(header, new Raw(data));
    }

    public PacketHeader Header { get; }
    public int HeaderSize => Header.Size;
    public Address Destination => Header.Destination;
    public Address Source => Header.Source;
    public PacketType Type => Header.Type;
    public Subcommand Subcommand => Header.Subcommand;
    public byte Length => Header.PacketLength;
    public PacketId PacketId => Header.PacketId;
    public Command Command => Header.Command;
    public PacketData Data { get; }

    /// <summary>
    /// Lays out destination, source, id, type with length, command and subcommand, then the data at
    /// HeaderSize, in an array sized by the header's PacketLength.
    /// </summary>
    public byte[] GetBytes()
    {
        byte[] bytes = new byte[Length];
        bytes[0] = (byte)Destination.Id;
        bytes[1] = (byte)Source.Id;
        bytes[2] = PacketId.Value;
        // Type and length share byte 3; PacketAssembler takes the length from the low six bits, so
        // a packet read back that way can be at most 63 bytes long.
        bytes[3] = (byte)((byte)Type | Length);
        bytes[4] = (byte)Command.Id;
        // ACK packets carry no subcommand byte, so index 5 is written only for other commands.
        if (Command != Command.Ack)
        {
            bytes[5] = (byte)Subcommand.Id;
        }

        if (Data.Length > 0)
        {
            Data.CopyTo(bytes, HeaderSize);
        }
        return bytes;
    }

	/// <summary>
	/// Event packets keep their fixed id; every other packet lets its PacketId draw from the
	/// dispatcher's sequence.
	/// </summary>
	internal void EnsureId(PacketIdSequence packetIdSequence)
    {
        if (this.Type != PacketType.Event)
            this.PacketId.EnsureId(packetIdSequence);
    }


    /// <summary>
    /// Only CreateReply carries data; Ack and Nack build header-only packets with the empty
    /// payload.
    /// </summary>
    public Packet CreateReply(PacketData data) => new(Header.CreateReply(data), data);
    public Packet Ack() => new (Header.CreateAck());
    public Packet Nack(NackSubcommand nack) => new (Header.CreateNack(nack));

    /// <summary>
    /// Prints the ids as two-digit hex and the addresses by name, e.g. "Cmd: 0x02, Subcmd: 0x01,
    /// DstAddr: BASE, SrcAddr: PC".
    /// </summary>
    public override string ToString()
    {
        return $"Cmd: 0x{this.Command.Id:X02}, Subcmd: 0x{this.Subcommand.Id:X02}, DstAddr: {this.Destination}, SrcAddr: {this.Source}, Type: {this.Type}";
    }
}
