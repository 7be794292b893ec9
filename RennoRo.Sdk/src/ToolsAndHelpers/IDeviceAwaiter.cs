using System;
using System.Threading.Tasks;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.ToolsAndHelpers;

/// <summary>
/// The predicate is applied to each device as it is emitted. The first match completes the task.
/// </summary>
public interface IDeviceAwaiter
{
    /// <summary>
    /// Returns the first device to emit that satisfies the given predicate.
    /// </summary>
    Task<IDevice> WaitFor(Func<IDevice, bool> predicate);
}
