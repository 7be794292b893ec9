using System.Buffers.Binary;
using RennoRo.Sdk.LanvaRen;
using RennoRo.Sdk.LanvaRen.DataTypes;

namespace RennoRo.Sdk.GNP.Serialization;

internal static class ListSerialization
{
    /// <summary>Throws when a payload is shorter than the length that its reader needs.</summary>
    public static void CheckLength(byte[] data, int minimumLength)
    {
        if (data.Length < minimumLength)
            throw new System.IO.InvalidDataException($"Expected at least {minimumLength} bytes of data, got {data.Length}.");
    }
}

/// <summary>Unsigned integers as GNP sends them: most significant byte first.</summary>
internal static class UintSerialization
{
    public static byte[] SerializeUint16(ushort value)
    {
        var bytes = new byte[2];
        BinaryPrimitives.WriteUInt16BigEndian(bytes, value);
        return bytes;
    }

    public static ushort DeserializeUint16(byte[] data)
    {
        ListSerialization.CheckLength(data, 2);
        return BinaryPrimitives.ReadUInt16BigEndian(data);
    }
}

internal static class StringSerialization
{
    /// <summary>A string whose first byte is its length; a terminating zero is dropped.</summary>
    public static string? ParseLengthPrefixedString(this byte[] data)
        => data.Length == 0 ? null : Utf8String.From(data, StringProperties.IncludeLength).Value;
}
