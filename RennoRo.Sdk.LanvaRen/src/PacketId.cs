/*
 * Wraps the one-byte packet id, which can stay unset until a sequence assigns it. Ids compare and
 * hash by their byte value, and Next wraps from 255 back to 0.
 */
using System;
using RennoRo.Sdk.LanvaRen.Utilities;

namespace RennoRo.Sdk.LanvaRen
{
    public class PacketId: IEquatable<PacketId>
    {
        public static readonly PacketId EventId = new PacketId(0);
        
        /// <summary>
        /// Null marks an id made by Unset that EnsureId has not filled in yet.
        /// </summary>
        private byte? value;

        public PacketId(byte value)
        {
            this.value = value;
        }

        private PacketId(byte? value)
        {
            this.value = value;
        }

        /// <summary>
        /// An unset id reads as 0, so it compares equal to EventId and to any other id with value
        /// 0.
        /// </summary>
        public byte Value => value ?? 0;

        public static PacketId New()
        {
            return new PacketId(RandomByte.Next());
        }

        public static PacketId Unset()
        {
            return new PacketId(null);
        }
        
        public PacketId Next()
        {
            var nextValue = Value == 255 ? (byte) 0 : (byte) (Value + 1);
            return new PacketId(nextValue);
        }

        /// <summary>
        /// Fills the value at most once, from the sequence; the instance changes in place, and its
        /// hash code changes with it.
        /// </summary>
        internal void EnsureId(PacketIdSequence sequence)
        {
            if (!value.HasValue)
            {
                value = sequence.GetNextId().Value;
            }
        }

        public static bool operator ==(PacketId a, PacketId b)
        {
            if (!(a is null)) {
                return a.Equals(b);
            }
            return b is null;
        }

        public static bool operator !=(PacketId a, PacketId b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PacketId);
        }

        public bool Equals(PacketId other)
        {
            return !(other is null) && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
