/*
 * Computes a table-driven 16-bit CRC. The constructor builds a 256-entry table from Poly, and each
 * checksum starts from the chosen initial value and folds in the input one byte at a time.
 */
using System.Reactive.Disposables;
using RennoRo.Sdk.GNP.Serialization;

namespace RennoRo.Sdk.ToolsAndHelpers
{
    internal class Crc16Ccitt
    {
        private const ushort Poly = 4129;
        private readonly ushort initialValue;
        private readonly ushort[] table = new ushort[256];

        public Crc16Ccitt(InitialCrcValue initialValue = InitialCrcValue.NonZero1)
        {
            this.initialValue = (ushort) initialValue;
            
            ushort tableValue, index;
            // Entry i is the remainder of byte i placed in the high byte and shifted through eight
            // steps.
            for (var i = 0; i < table.Length; ++i)
            {
                tableValue = 0;
                index = (ushort) (i << 8);
                for (var j = 0; j < 8; ++j)
                {
                    if (((tableValue ^ index) & 0x8000) != 0)
                        tableValue = (ushort) ((tableValue << 1) ^ Poly);
                    else
                        tableValue <<= 1;

                    index <<= 1;
                }

                table[i] = tableValue;
            }
        }

        public ushort ComputeChecksum(byte[] bytes)
        {
            ushort crc = initialValue;
            for (var i = 0; i < bytes.Length; ++i)
                crc = (ushort) ((crc << 8) ^ table[(crc >> 8) ^ (0xff & bytes[i])]);
            return crc;
        }

        public byte[] ComputeChecksumBytes(byte[] bytes)
        {
            return UintSerialization.SerializeUint16(ComputeChecksum(bytes));
        }
    }
}
