/*
 * Describes a broken minimum-length rule, built with the keyword name minLength, and gives a
 * readable message.
 */
namespace RennoRo.Sdk.Properties.Validation
{
    public class MinLengthConstraint : ValueConstraint
    {
        public MinLengthConstraint( uint minLength ) : base( "minLength" )
        {
            MinLength = minLength;
        }

        public uint MinLength { get; }

        public override string ToString() => $"Value should be at least {MinLength} character(s)";
    }
}
