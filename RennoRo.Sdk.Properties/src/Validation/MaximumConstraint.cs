/*
 * The "maximum" constraint, holding the upper bound as a double that its message prints, such as
 * 2.5.
 */
namespace RennoRo.Sdk.Properties.Validation
{
    public class MaximumConstraint : ValueConstraint
    {
        public MaximumConstraint( double maximum ) : base( "maximum" )
        {
            Maximum = maximum;
        }

        public double Maximum { get; }

        public override string ToString() => $"Value should be at most {Maximum}";
    }
}
