/*
 * Joins two context variables into a new output variable without using the device. Arrays are
 * appended, objects are deep-merged with the second winning on conflicts, and two strings are
 * joined. The top-level Concat picks the overload by the runtime node types and throws a
 * PropertyDeclarationException for any other pairing, including mixed types and non-string values.
 * Every element or member placed in the result is a deep clone, which System.Text.Json needs
 * because a node can have only one parent; this also leaves the inputs unchanged.
 */
using RennoRo.Sdk.Core.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;


namespace RennoRo.Sdk.Properties.NonDeviceOperations
{
    class ConcatOperation : IOperation
    {
        private string firstVariableName;
        private string secondVariableName;
        private string outputVariableName;
        private JsonNode definition;

        public ConcatOperation(string firstVariable, string secondVariable, string output, JsonNode definition )
        {
            this.firstVariableName = firstVariable;
            this.secondVariableName = secondVariable;
            this.outputVariableName = output;
            this.definition = definition;
        }

        public IEnumerable<IOperation> Flatten() => new[] { this };

        public IObservable<Context> Perform( Context ctx, IDevice _ )
        {
            var first = ctx.GetMandatory( firstVariableName, definition );
            var second = ctx.GetMandatory( secondVariableName, definition );

            ctx[outputVariableName] = Concat( first, second );

            return Observable.Return( ctx );
        }

        /// <summary>
        /// Gives the lower-case value kind name for error text, e.g. "array" or "number".
        /// </summary>
        private static string GetJsonType( JsonNode node ) => node.GetValueKind().ToString().ToLower( System.Globalization.CultureInfo.InvariantCulture );

        private static JsonNode Concat( JsonNode first, JsonNode second )
        {
            if ( first is JsonArray dataArrayVariable && second is JsonArray appendArrayVariable )
            {
                return Concat( dataArrayVariable, appendArrayVariable );
            }
            else if ( first is JsonObject dataObjectVariable && second is JsonObject appendObjectVariable )
            {
                return Concat( dataObjectVariable, appendObjectVariable );
            }
            else if( first is JsonValue dataValueVariable && second is JsonValue appendValueVariable )
            {
                var resultValue = Concat( dataValueVariable, appendValueVariable );

                // Only two strings yield a value; for any other pair of values the overload
                // returns null and control falls through to the exception.
                if( resultValue != null ) return resultValue;
            }

            throw new PropertyDeclarationException( "Cannot concatenate variables of type " + GetJsonType( first ) + " and " + GetJsonType( second ) );
        }

        private static JsonArray Concat( JsonArray first, JsonArray second )
        {
            var combined = new JsonArray();

            foreach ( var item in first.Concat( second ))
            {
                // Null elements are kept as nulls; e.g. [1] and [2, null] give [1, 2, null].
                combined.Add( item?.DeepClone() );
            }

            return combined;
        }

        private static JsonObject Concat( JsonObject first, JsonObject second )
        {
            var combined = new JsonObject();

            // Merge order matters: first is copied into the empty object, then second overrides
            // it. For example, {a:1,b:{x:1}} and {b:{y:2}} give {a:1,b:{x:1,y:2}}.
            MergeInto( combined, first );
            MergeInto( combined, second );

            return combined;
        }

        private static JsonValue? Concat( JsonValue first, JsonValue second )
        {
            var firstValueKind = first.GetValueKind();
            var secondValueKind = second.GetValueKind();

            // Strings join in order, e.g. "ab" and "cd" give "abcd"; numbers and booleans return
            // null.
            return firstValueKind == JsonValueKind.String && secondValueKind == JsonValueKind.String ?
                JsonValue.Create( first.GetValue<string>() + second.GetValue<string>() ) :
                null;
        }

        private static void MergeInto( JsonObject target, JsonObject source )
        {

            foreach ( var item in source )
            {
                // A key that is missing or holds JSON null is simply set from the source.
                if ( target[item.Key] is not null )
                {
                    // When both sides are objects, or both are arrays, they are merged
                    // recursively, so nested arrays are appended rather than replaced. Any other
                    // clash is overwritten by the source value.
                    if ( target[item.Key] is JsonObject innerTarget &&
                        item.Value is JsonObject innerSource )
                    {
                        MergeInto( innerTarget, innerSource );
                    }
                    else if ( target[item.Key] is JsonArray innerTargetArray &&
                        item.Value is JsonArray innerSourceArray )
                    {
                        MergeInto( innerTargetArray, innerSourceArray );
                    }
                    else
                    {
                        target[item.Key] = item.Value?.DeepClone();
                    }
                }
                else
                {
                    target[item.Key] = item.Value?.DeepClone();
                }
            }
        }

        private static void MergeInto( JsonArray target, JsonArray source )
        {

            // Appends clones of the source items after the existing target items.
            foreach ( var item in source )
            {
                target.Add( item?.DeepClone() );
            }
        }
    }
}
