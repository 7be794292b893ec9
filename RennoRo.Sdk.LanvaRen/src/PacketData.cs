using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace RennoRo.Sdk.LanvaRen;

/// <summary>
/// Payload of a packet. Its bytes are serialized once, lazily, and then reused.
/// </summary>
public abstract class PacketData
    : IEquatable<PacketData>, IReadOnlyList<byte>
{
    protected PacketData()
    {
        this.data = new Lazy<byte[]>(Serialize);
    }

    /// <summary>
    /// Largest payload allowed in one packet.
    /// </summary>
    public const int MaxSize = 57;

    public static readonly PacketData Empty = new LanvaRen.DataTypes.Raw(Array.Empty<byte>());

    protected abstract byte[] Serialize();
    private Lazy<byte[]> data;

    public byte this[int i] => GetBytes()[i];
    public int Count => Length;
    /// <summary>
    /// Cast to byte, so a payload longer than 255 bytes would report a wrapped length.
    /// </summary>
    public virtual byte Length => (byte)GetBytes().Length;
    public byte[] GetBytes() => this.data.Value;

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="obj">The object to compare with the current object. </param>
    /// <returns><c>true</c> if the specified object is equal to the current
    /// object; otherwise, <c>false</c>.</returns>
    public override bool Equals(object obj) => Equals(obj as PacketData);

    /// <summary>
    /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
    /// </summary>
    /// <param name="other">The <see cref="T:System.Object"/> to compare with the current 
    /// <see cref="T:System.Object"/>.</param>
    /// <returns>
    /// true if the specified <see cref="T:System.Object"/> is equal to the current 
    /// <see cref="T:System.Object"/>; otherwise, false.</returns>
    public virtual bool Equals(PacketData other) => 
        other is not null &&
        (ReferenceEquals(this, other) || GetBytes().SequenceEqual(other.GetBytes()));

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.</returns>
    public override int GetHashCode()
    {
        // Overflow is allowed so that long payloads do not throw, e.g. the single byte {1} hashes
        // to 17*31+1 = 528.
        unchecked
        {
            int hashCode = 17;
            foreach (byte b in this.GetBytes())
                hashCode = hashCode * 31 + b;
            return hashCode;
        }
    }

    /// <summary>
    /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
    /// </returns>
    public override string ToString() => this.GetBytes().ToHex();

    public IEnumerator<byte> GetEnumerator() => ((IEnumerable<byte>)GetBytes()).GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		=> this.GetEnumerator();

	/// <summary>
	/// Writes the payload into bytes starting right after the header.
	/// </summary>
	internal void CopyTo(byte[] bytes, int headerSize)
	{
		this.data.Value.CopyTo(bytes, headerSize);
	}
}
