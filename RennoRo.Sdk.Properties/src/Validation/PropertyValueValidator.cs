/*
 * Checks a property value's JSON against a JSON schema. On failure it throws a
 * PropertyValueValidationException carrying a ValidationError that lists each broken constraint.
 * The constraints are gathered by walking the hierarchical evaluation results: each error keyword
 * is looked up in the schema at that result's evaluation path and mapped to a typed constraint
 * where one exists.
 */
using Json.Pointer;
using Json.Schema;
using System.Linq;
using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties.Validation
{
    internal class PropertyValueValidator : IPropertyValueValidator
    {
        /// <summary>
        /// Hierarchical output keeps the nested detail results that GetBrokenConstraints walks.
        /// </summary>
        private static readonly EvaluationOptions ValidationOptions = new()
        {
            OutputFormat = OutputFormat.Hierarchical,
        };

        public PropertyValueValidator( JsonSchema valueSchema )
        {
            Schema = valueSchema;
        }

        public JsonSchema Schema { get; }

        public void Validate(PropertyValue value, JsonNode? jsonValue )
        {
            var result = Schema.Evaluate( jsonValue, ValidationOptions );

            if( !result.IsValid )
            {
                var brokenConstraints = GetBrokenConstraints( result );
                var error = new ValidationError( value, brokenConstraints );
                throw new PropertyValueValidationException( "The provided property value is invalid", error );
            }
        }

        /// <summary>
        /// Collects this level's errors first and then recurses into every detail, so nested
        /// failures follow their parents in the array.
        /// </summary>
        private ValueConstraint[] GetBrokenConstraints( EvaluationResults result ) =>
            ( result.Errors?.Select( 
                error => {
                    var keyword = Schema.GetKeywordAt( result.EvaluationPath, error.Key );
                    return GetConstraint( keyword, error.Key );
                } ) ?? Enumerable.Empty<ValueConstraint>() )
            .Concat( result.Details.SelectMany( GetBrokenConstraints ) )
            .ToArray();

        private static ValueConstraint GetConstraint( IJsonSchemaKeyword? keyword, string key )
        {
            switch( keyword )
            {
               case MaxLengthKeyword maxLength: return new MaxLengthConstraint( maxLength.Value );
               case MinLengthKeyword minLength: return new MinLengthConstraint( minLength.Value );
               case MinimumKeyword minimum: return new MinimumConstraint( (double)minimum.Value );
               case MaximumKeyword maximum: return new MaximumConstraint( (double)maximum.Value );
               case TypeKeyword type: return new TypeConstraint( type.Type.ToString().ToLowerInvariant() );
               case EnumKeyword _: return new EnumConstraint();
               // When the keyword could not be found in the schema, the error key from the result
               // is used as the constraint name.
               case null: return new ValueConstraint( key );
               default: return new ValueConstraint( SchemaKeywordRegistry.Keyword( keyword ) );
            };
        }
    }
}
