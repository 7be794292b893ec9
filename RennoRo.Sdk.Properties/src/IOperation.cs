using System;
using System.Collections.Generic;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.Properties;

/// <summary>
/// One step of a property's get, set, watch or execute list.
/// </summary>
public interface IOperation
{
    IObservable<Context> Perform(Context ctx, IDevice device);

    IEnumerable<IOperation> Flatten();
}
