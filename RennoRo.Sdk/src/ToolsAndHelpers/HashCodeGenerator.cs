/*
 * Combines hash codes by repeated multiply-and-add from a seed, with the multiplier defaulting to
 * -1521134295.
 */
namespace RennoRo.Sdk.ToolsAndHelpers
{
    internal sealed class HashCodeGenerator
    {
        private readonly int seed;

        private readonly int separator;

        public HashCodeGenerator(int seed, int separator)
        {
            this.seed = seed;
            this.separator = separator;
        }

        public HashCodeGenerator(int seed) : this(seed, -1521134295)
        {
        }

        public int CombineHashCodes(params int[] parts)
        {
            var hashCode = seed;
            foreach (var part in parts)
                hashCode = (hashCode * separator) + part;
            return hashCode;
        }
    }
}
