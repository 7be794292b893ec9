/*
 * Pairs a rejected property value with the constraints it broke, for the exception that the
 * validator throws.
 */
namespace RennoRo.Sdk.Properties.Validation
{
    public class ValidationError
    {
        public ValidationError( PropertyValue value, params ValueConstraint[] constraints )
        {
            Value = value;
            Constraints = constraints;
        }

        public PropertyValue Value { get; }
        public ValueConstraint[] Constraints { get; }
    }
}
