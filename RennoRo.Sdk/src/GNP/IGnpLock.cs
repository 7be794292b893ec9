/*
 * A lock per transport id: acquiring yields a token string that must be handed back on release, or
 * a disposable context can be taken instead.
 */
using System;
using System.Threading.Tasks;

namespace RennoRo.Sdk.GNP;

internal interface IGnpLock
{
    Task<string> AcquireGnpLock(string transportId);

    void ReleaseGnpLock(string transportId, string token);

    Task<IDisposable> CreateGnpLockContext(string transportId);
}
