/*
 * Describes a broken type rule under the schema keyword type, with a message naming the expected
 * type.
 */
namespace RennoRo.Sdk.Properties.Validation
{
    public class TypeConstraint : ValueConstraint
    {
        public TypeConstraint( string typeName) : base( "type")
        {
            TypeName = typeName;
        }

        public string TypeName { get; }

        public override string ToString() => "Value should be of type " + TypeName;
    }
}
