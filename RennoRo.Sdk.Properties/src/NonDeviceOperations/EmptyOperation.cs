/*
 * A no-op operation: it emits the incoming context once, unchanged, and is shared through a lazily
 * created instance.
 */
using RennoRo.Sdk.Core.Types;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;


namespace RennoRo.Sdk.Properties.NonDeviceOperations
{
    internal class EmptyOperation : IOperation
    {
        public IObservable<Context> Perform( Context ctx, IDevice _ ) => Observable.Return( ctx );

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static IOperation Instance => lazyInstance ?? ( lazyInstance = new EmptyOperation() );
        private static IOperation? lazyInstance = null;

        public IEnumerable<IOperation> Flatten() => new[] { this };
    }
}
