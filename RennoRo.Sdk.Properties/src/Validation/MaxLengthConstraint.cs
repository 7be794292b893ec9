/*
 * The "maxLength" constraint, holding the limit that its message shows; a limit of 1 reads "at
 * most 1 character(s)".
 */
namespace RennoRo.Sdk.Properties.Validation
{
    public class MaxLengthConstraint : ValueConstraint
    {
        public MaxLengthConstraint( uint maxLength ) : base( "maxLength" )
        {
            MaxLength = maxLength;
        }

        public uint MaxLength { get; }

        public override string ToString() => $"Value should be at most {MaxLength} character(s)";
    }
}
