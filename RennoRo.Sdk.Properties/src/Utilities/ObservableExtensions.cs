/*
 * Null handling for observables: one helper maps values and drops null results, the other turns a
 * null element into an error built by the caller.
 */
using System;
using System.Reactive.Linq;

namespace RennoRo.Sdk.Properties.Utilities
{
    internal static class ObservableExtensions
    {
        public static IObservable<TOut> SelectNotNull<TSource, TOut>( this IObservable<TSource> source, Func<TSource, TOut?> selector )
            where TOut : class =>

            source.Select( selector ).Where( e => e is not null ).Select( e => e! );

        /// <summary>
        /// The exception thrown inside Select ends the sequence with OnError.
        /// </summary>
        public static IObservable<TSource> AssertNotNull<TSource>( this IObservable<TSource?> source, Func<Exception> errorGenerator) =>
            source.Select( value => value ?? throw errorGenerator() );
    }
}
