/*
 * Writes an integer into a bit field of another integer. The field's old bits are cleared, the new
 * value is shifted into place and trimmed to the field width, and the result is stored under the
 * target name.
 */
using RennoRo.Sdk.Core.Types;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Text.Json.Nodes;


namespace RennoRo.Sdk.Properties.NonDeviceOperations
{
    internal class BitmaskInsert : IOperation
    {
        private readonly string value;
        private readonly string into;
        private readonly string target;
        private readonly int offset;
        private readonly int clearBitMask;
        private readonly int trimBitMask;
        private readonly JsonNode? jsonSrc;

        public BitmaskInsert(string value, string into, string target, int bitCount, int offset, JsonNode? jsonSrc )
        {
            this.value = value;
            this.into = into;
            this.target = target;
            this.offset = offset;
            this.jsonSrc = jsonSrc;

            // Example: bitCount 3 and offset 4 give bitMask 0b111, clearBitMask ~0x70 and
            // trimBitMask 0x70.
            var bitMask = ( 1 << bitCount ) - 1;

            this.clearBitMask = ~( bitMask << offset );
            this.trimBitMask = ~this.clearBitMask;
        }

        private int ApplyBitMask( int into, int value )
        {
            var clearedInto = into & clearBitMask;
            // Bits of value wider than the field are dropped. With the masks above, into 0xFF and
            // value 0xA give 0x8F | 0x20 = 0xAF.
            var trimmedValue = (value << offset) & trimBitMask;

            return clearedInto | trimmedValue;
        }

        public IObservable<Context> Perform( Context ctx, IDevice _ )
        {
            ctx[target] = ApplyBitMask( ctx[into].AsInt( jsonSrc ), ctx[value].AsInt( jsonSrc ) );

            return Observable.Return( ctx );
        }

        public IEnumerable<IOperation> Flatten() => new[] { this };
    }
}
