using System;
using System.Threading.Tasks;

namespace RennoRo.Sdk.Modules.CallControl;

internal interface IFenlarioDirectDetector
{
    /// <summary>
    /// Observable form of IsFenlarioDirectInstalled, for callers that react rather than ask once.
    /// </summary>
    IObservable<bool> FenlarioDirectInstallationConfirmation { get; }

    Task<bool> IsFenlarioDirectInstalled();
}
