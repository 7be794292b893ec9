/*
 * Packet data that serializes to exactly the bytes it was given.
 */
using System.Collections.Generic;
using System.Linq;

namespace RennoRo.Sdk.LanvaRen.DataTypes
{
    public class Raw : PacketData
    {
        private readonly byte[] data;

        public Raw(IEnumerable<byte> data)
        {
            this.data = data.ToArray();
        }

        /// <summary>
        /// Stores the passed array as is, while the enumerable constructor makes its own copy.
        /// </summary>
        public Raw(params byte[] data)
        {
            this.data = data;
        }

        protected override byte[] Serialize() => data;
    }
}
