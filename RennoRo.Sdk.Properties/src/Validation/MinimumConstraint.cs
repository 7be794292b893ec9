/*
 * The "minimum" constraint, holding the lower bound as a double that its message prints, such as
 * 0.5.
 */
namespace RennoRo.Sdk.Properties.Validation
{
    public class MinimumConstraint : ValueConstraint
    {
        public MinimumConstraint( double minimum ) : base( "minimum" )
        {
            Minimum = minimum;
        }

        public double Minimum { get; }

        public override string ToString() => $"Value should be at least {Minimum}";
    }
}
