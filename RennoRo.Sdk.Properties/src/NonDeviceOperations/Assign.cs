/*
 * Copies one context variable to another name, passing it through a converter on the way, and
 * emits the same context once without using the device.
 */
using RennoRo.Sdk.Core.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Text.Json.Nodes;


namespace RennoRo.Sdk.Properties.NonDeviceOperations
{
    internal class Assign : IOperation
    {
        private readonly string from;
        private readonly string to;
        private readonly Func<JsonNode, JsonNode> convert;

        public Assign(string from, string to, Func<JsonNode, JsonNode>? convert = null )
        {
            this.from = from;
            this.to = to;
            // With no converter given, JsonExtensions.Clone is applied to the source value before
            // it is stored.
            this.convert = convert ?? JsonExtensions.Clone;
        }

        public IObservable<Context> Perform( Context ctx, IDevice _ )
        {
            ctx[to] = convert( ctx[from] );

            return Observable.Return( ctx );
        }

        public IEnumerable<IOperation> Flatten() => new[] { this };
    }
}
