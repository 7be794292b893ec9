/*
 * Stores whether two context variables are equal as a JSON boolean under the output name. The
 * comparison rules live in EqualityComparer, and the device is not used.
 */
using RennoRo.Sdk.Core.Types;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Text.Json.Nodes;


namespace RennoRo.Sdk.Properties.NonDeviceOperations
{
    internal class EqualsOperation : IOperation
    {
        private readonly EqualityComparer comparer;
        private readonly string output;

        public EqualsOperation(EqualityComparer comparer, string output )
        {
            this.comparer = comparer;
            this.output = output;
        }

        public IEnumerable<IOperation> Flatten() => new[] { this };

        public IObservable<Context> Perform( Context ctx, IDevice device )
        {
            // E.g. the numbers 1 and 1.0 give true.
            ctx[output] = JsonValue.Create( comparer.IsSatisfiedIn( ctx ) );

            return Observable.Return( ctx );
        }
    }
}
