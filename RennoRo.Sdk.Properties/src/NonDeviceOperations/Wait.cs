/*
 * Delays the unchanged context by a fixed time before emitting it, giving a pause between
 * operations without using the device.
 */
using RennoRo.Sdk.Core.Types;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;

namespace RennoRo.Sdk.Properties.NonDeviceOperations
{
    internal class Wait : IOperation
    {
        public Wait( uint timeMs )
        {
            // E.g. 1500 gives a delay of 1.5 seconds.
            WaitTime = TimeSpan.FromMilliseconds( timeMs );
        }

        public TimeSpan WaitTime { get; }

        public IObservable<Context> Perform( Context ctx, IDevice device ) => 
            Observable.Return( ctx ).Delay( WaitTime );

        public IEnumerable<IOperation> Flatten() => new[] { this };
    }
}
