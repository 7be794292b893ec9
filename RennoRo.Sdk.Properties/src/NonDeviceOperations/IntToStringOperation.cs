/*
 * Converts an integer context variable to its decimal text and stores that string under the output
 * name, without using the device.
 */
using RennoRo.Sdk.Core.Types;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Text.Json.Nodes;


namespace RennoRo.Sdk.Properties.NonDeviceOperations
{
    internal class IntToStringOperation : IOperation
    {
        private string inputVariableName;
        private string outputVariableName;
        private JsonNode definition;

        public IntToStringOperation( string inputVariable, string output, JsonNode definition )
        {
            this.inputVariableName = inputVariable;
            this.outputVariableName = output;
            this.definition = definition;
        }

        public IEnumerable<IOperation> Flatten() => new[] { this };

        public IObservable<Context> Perform( Context ctx, IDevice device )
        {
            var input = ctx.GetMandatory( inputVariableName, definition );
            // Anything GetValue<int> cannot read as an Int32, such as a string or a fraction,
            // throws here.
            var intValue = input.GetValue<int>();

            // E.g. 42 becomes "42".
            ctx[outputVariableName] = intValue.ToString();

            return Observable.Return( ctx );
        }
    }
}
