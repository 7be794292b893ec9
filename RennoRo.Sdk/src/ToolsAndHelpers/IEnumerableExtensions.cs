using System;
using System.Collections.Generic;
using System.Linq;

namespace RennoRo.Sdk.ToolsAndHelpers
{
    /// <summary>
    /// SelectNotNull is lazy: selector runs while the result is enumerated, once per element each
    /// time. The last Select only drops the nullable annotation. TOut : class makes the null test a
    /// reference check.
    /// </summary>
    internal static class IEnumerableExtensions
    {
        /// <summary>
        /// Projects each element of a sequence into a new form, filtering out null values.
        /// </summary>
        /// <typeparam name="TIn">The type of elements of <see paramref="source"/>.</typeparam>
        /// <typeparam name="TOut">The type of elements of the returned sequence. Must be a class.</typeparam>
        /// <param name="source">A sequence of values to invoke a transform function on.</param>
        /// <param name="selector">A transform function to apply to each element.</param>
        /// <returns>
        /// An <see cref="IEnumerable{T}"/> whose elements are the result of invoking transform function <see paramref="selector" />
        /// on each element of <see paramref="source"/>, excluding any elements for which <see paramref="selector"/> returned null. 
        /// </returns>
        public static IEnumerable<TOut> SelectNotNull<TIn, TOut>(this IEnumerable<TIn> source, Func<TIn, TOut> selector)
            where TOut : class
            => source
                .Select(selector)
                .Where(e => e != null)
                .Select(e => e!);
    }
}
