/*
 * Parses a string context variable into an integer and stores it under the output name. Text that
 * does not parse raises a PropertyValueException naming the variable and the text.
 */
using RennoRo.Sdk.Core.Types;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Text.Json.Nodes;


namespace RennoRo.Sdk.Properties.NonDeviceOperations
{
    internal class StringToIntOperation : IOperation
    {
        private string inputVariableName;
        private string outputVariableName;
        private JsonNode definition;

        public StringToIntOperation( string inputVariable, string output, JsonNode definition )
        {
            this.inputVariableName = inputVariable;
            this.outputVariableName = output;
            this.definition = definition;
        }

        public IEnumerable<IOperation> Flatten() => new[] { this };

        public IObservable<Context> Perform( Context ctx, IDevice device )
        {
            var input = ctx.GetMandatory( inputVariableName, definition );
            // GetValue<string> throws if the input is not a JSON string, so a number passed here
            // fails before parsing.
            var value = input.GetValue<string>();

            // The default integer style accepts an optional sign and surrounding white space, e.g.
            // " -7 " gives -7, while "4.2" or a value beyond int range fails.
            if( !int.TryParse( value, out var intValue ) )
            {
                throw new PropertyValueException( "The value in '" + inputVariableName + "' is not a number: '" + value + "'" );
            }

            ctx[outputVariableName] = intValue;

            return Observable.Return( ctx );
        }
    }
}
