/*
 * Helpers for reading keywords out of JSON schemas. They find a named keyword, check for an
 * integer type, look up property subschemas, and locate the keyword at a pointer inside a schema.
 * Missing keywords or properties raise a PropertyValueException with a caller-supplied or fixed
 * message.
 */
using Json.More;
using Json.Pointer;
using Json.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace RennoRo.Sdk.Properties.Validation
{
    static internal class JsonSchemaExtensions
    {
        static string MissingTypeErrorMsg( JsonSchema _ ) => "Missing 'type' key in JSON schema";

        /// <summary>
        /// Filters by keyword class and by its registered name; the message callback runs only when
        /// nothing matches.
        /// </summary>
        public static TKeyword GetKeyword<TKeyword>( this JsonSchema schema, string keyword, Func<JsonSchema,string> msg )
                where TKeyword : class, IJsonSchemaKeyword =>

            schema.Keywords
                .OfType<TKeyword>()
                .FirstOrDefault( k => SchemaKeywordRegistry.Keyword( k ) == keyword ) ??
                    throw new PropertyValueException( msg( schema ) );

        /// <summary>
        /// Throws when the schema has no type keyword. A type listing several kinds, such as
        /// integer and null, does not equal Integer.
        /// </summary>
        public static bool HasIntegerTypeDeclaration( this JsonSchema schema ) =>

            schema.GetKeyword <TypeKeyword>( "type", MissingTypeErrorMsg ).Type == SchemaValueType.Integer;

        public static JsonSchema GetPropertySchema (this IReadOnlyDictionary<string, JsonSchema> propertiesSchema, string propName ) =>
            propertiesSchema.TryGetValue( propName, out var meta ) ?
                meta :
                throw new PropertyValueException( "Unknown JSON object property: '" + propName + "'" );

        public static string ToJsonString( this JsonSchema schema ) => schema.ToJsonDocument().RootElement.ToString();

        /// <summary>
        /// Round-trips through JSON text so the subschema can be parsed as a standalone schema. Null
        /// when the path leads to no schema object (a boolean schema, or a $ref).
        /// </summary>
        public static JsonSchema?  GetSubschema( this JsonSchema schema, JsonPointer pointer ) =>
            pointer.Evaluate( schema.ToJsonDocument().RootElement ) is { ValueKind: JsonValueKind.Object } subschema
                ? JsonSchema.FromText( subschema.GetRawText() )
                : null;

        /// <summary>
        /// Null when GetSubschema finds no schema object at the pointer.
        /// </summary>
        public static IJsonSchemaKeyword? GetKeywordAt( this JsonSchema schema, JsonPointer pointer, string key ) =>
            schema.GetSubschema( pointer )?[key];
    }
}
