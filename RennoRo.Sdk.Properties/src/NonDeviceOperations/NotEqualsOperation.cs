/*
 * Stores the negation of the EqualityComparer result as a JSON boolean under the output name,
 * without using the device.
 */
using RennoRo.Sdk.Core.Types;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Text.Json.Nodes;


namespace RennoRo.Sdk.Properties.NonDeviceOperations
{
    internal class NotEqualsOperation : IOperation
    {
        private readonly EqualityComparer comparer;
        private readonly string output;

        public NotEqualsOperation(EqualityComparer comparer, string output )
        {
            this.comparer = comparer;
            this.output = output;
        }

        public IEnumerable<IOperation> Flatten() => new[] { this };

        public IObservable<Context> Perform( Context ctx, IDevice device )
        {
            // Values of different kinds count as not equal, so the string "1" against the number 1
            // gives true.
            ctx[output] = JsonValue.Create( !comparer.IsSatisfiedIn( ctx ) );

            return Observable.Return( ctx );
        }
    }
}
