/*
 * Picks one of two context variables by a boolean condition variable and stores it under the
 * output name, without using the device. All three inputs are fetched through GetMandatory before
 * the condition is tested, so the branch that is not taken is looked up as well.
 */
using RennoRo.Sdk.Core.Types;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Text.Json.Nodes;


namespace RennoRo.Sdk.Properties.NonDeviceOperations
{
    internal class AssignIfOperation : IOperation
    {
        private readonly string condition;
        private readonly string thenVarName;
        private readonly string elseVarName;
        private readonly string output;
        /// <summary>
        /// Passed to every lookup and to the boolean conversion.
        /// </summary>
        private readonly JsonNode definition;

        public AssignIfOperation(string condition, string thenVarName, string elseVarName, string output, JsonNode definition )
        {
            this.condition = condition;
            this.thenVarName = thenVarName;
            this.elseVarName = elseVarName;
            this.output = output;
            this.definition = definition;
        }

        public IEnumerable<IOperation> Flatten() => new[] { this };

        public IObservable<Context> Perform(Context ctx, IDevice device )
        {
            var cond = ctx.GetMandatory(condition, definition );
            var then = ctx.GetMandatory(thenVarName, definition );
            var @else = ctx.GetMandatory(elseVarName, definition);

            // A true condition stores the then node under output; any other result of
            // GetVariableAs<bool> stores the else node.
            if ( cond.GetVariableAs<bool>( definition ) ) ctx[output] = then;
            else ctx[output] = @else;

            return Observable.Return( ctx );
        }
    }
}
