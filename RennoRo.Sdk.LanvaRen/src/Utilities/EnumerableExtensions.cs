/*
 * Adds IndexOf for the first item that matches a predicate.
 */
using System.Collections.Generic;
using System.Linq;

namespace RennoRo.Sdk.LanvaRen.Utilities
{
    internal static class EnumerableExtensions
    {
        public static int IndexOf<T>(this IEnumerable<T> collection, System.Predicate<T> predicate)
        {
            // Indexes are shifted up by one, so FirstOrDefault's 0 for no match becomes -1 after
            // the subtraction.
            return collection
                .Select((cur, index) => new { Value = cur, index })
                .Where(item => predicate(item.Value))
                .Select(item => item.index + 1)
                .FirstOrDefault() - 1;
        }
    }
}
