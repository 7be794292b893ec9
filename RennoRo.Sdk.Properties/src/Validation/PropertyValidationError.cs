/*
 * Ties a validation failure to the property it concerns, holding the rejected value and the
 * constraints it broke.
 */
namespace RennoRo.Sdk.Properties.Validation
{
    public class PropertyValidationError
    {
        /// <summary>
        /// Unpacks a ValidationError so that both constructors fill the same three properties.
        /// </summary>
        public PropertyValidationError( IProperty property, ValidationError error ) :
            this( property, error.Value, error.Constraints )
        { }

        public PropertyValidationError( IProperty property, PropertyValue value, params ValueConstraint[] constraints )
        {
            Property = property;
            Value = value;
            Constraints = constraints;
        }

        public IProperty Property { get; }
        public PropertyValue Value { get; }
        public ValueConstraint[] Constraints { get; }
    }
}
