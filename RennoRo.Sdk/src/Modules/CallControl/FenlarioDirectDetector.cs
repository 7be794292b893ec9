/*
 * Exposes the installed flag from each of the API's internal ready events as a stream, and as a
 * task holding the first such flag.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.Modules.CallControl;

/// <summary>
/// Reads from the connector's ready event whether FenlarioDirect is installed.
/// </summary>
internal class FenlarioDirectDetector : IFenlarioDirectDetector
{
    public FenlarioDirectDetector(IApi api)
    {
        FenlarioDirectInstallationConfirmation =
            ((IApiInternal)api).ReadyEvents.Select(ready => ready.FenlarioDirectInstalled);
    }

    public IObservable<bool> FenlarioDirectInstallationConfirmation { get; }

    /// <summary>
    /// If the ready events complete without a value, FirstAsync makes this task fail.
    /// </summary>
    public Task<bool> IsFenlarioDirectInstalled() => FenlarioDirectInstallationConfirmation.FirstAsync().ToTask();
}
