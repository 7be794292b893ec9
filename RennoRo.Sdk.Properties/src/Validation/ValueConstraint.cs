/*
 * Holds a named constraint; its string form is a failure message built from that name, e.g.
 * "Range" gives "Value does not meet the Range constraint."
 */
namespace RennoRo.Sdk.Properties.Validation
{
    public class ValueConstraint
    {
        public ValueConstraint(string name) {
            this.Name = name;
        }

        public string Name { get; }

        public override string ToString() {
            return $"Value does not meet the {Name} constraint.";
        }
    }
}
