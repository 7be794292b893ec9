/*
 * The "enum" constraint of a value schema; its message names no list.
 */
namespace RennoRo.Sdk.Properties.Validation
{
    public class EnumConstraint : ValueConstraint
    {
        public EnumConstraint() : base( "enum" )
        {
        }

        public override string ToString() => "Value should be one of the listed values";
    }
}
