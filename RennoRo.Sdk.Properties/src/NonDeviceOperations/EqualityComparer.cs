/*
 * Compares two context variables for equality and is used by the equals and not-equals operations.
 * Values of different JSON kinds are unequal without further checks. Strings, numbers and booleans
 * of the same kind are compared by value, and any other kind, such as objects or arrays, raises a
 * PropertyDeclarationException.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;


namespace RennoRo.Sdk.Properties.NonDeviceOperations
{
    internal class EqualityComparer
    {
        private readonly string compare;
        private readonly string compareTo;
        private readonly JsonNode definition;

        public EqualityComparer( string compare, string compareTo, JsonNode definition )
        {
            this.compare = compare;
            this.compareTo = compareTo;
            this.definition = definition;
        }

        public bool IsSatisfiedIn( Context ctx )
        {
            var left = ctx.GetMandatory( compare, definition );
            var right = ctx.GetMandatory( compareTo, definition );

            var leftKind = left.GetValueKind();
            var rightKind = right.GetValueKind();

            // Because the kinds are checked first, the string "1" and the number 1 compare as
            // unequal instead of failing.
            return leftKind != rightKind ? false : AreEqual( leftKind, left, right );
        }

        /// <summary>
        /// Only scalar nodes reach the typed comparison; an object or array on the left throws even
        /// when the right side matches it.
        /// </summary>
        private static bool AreEqual( JsonValueKind valueKind, JsonNode a, JsonNode b ) =>

            a is JsonValue aValue ?
                AreEqual( valueKind, aValue, b as JsonValue ) :
                throw new PropertyDeclarationException( "The equality operation is not supported for this data type" );

        /// <summary>
        /// b is dereferenced only after the kinds matched, and a scalar kind on both sides means b
        /// is a JsonValue here.
        /// </summary>
        private static bool AreEqual( JsonValueKind valueKind, JsonValue a, JsonValue? b )
        {
            return valueKind switch
            {
                JsonValueKind.String => a.GetValue<string>() == b!.GetValue<string>(),
                JsonValueKind.Number => ToNumber( a ) == ToNumber( b! ),
                
                JsonValueKind.True or JsonValueKind.False => a.GetValue<bool>() == b!.GetValue<bool>(),

#pragma warning disable CA1303
                _ => throw new PropertyDeclarationException( "The equality operation is not supported for this data type" ),
#pragma warning restore CA1303
            };
        }

        /// <summary>Reads the number's JSON text, so 1, 1.0 and 1e0 are equal.</summary>
        private static decimal ToNumber( JsonValue value ) =>
            decimal.Parse( value.ToJsonString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture );
    }
}
