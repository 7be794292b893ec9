using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoRo.Sdk.Modules.EasyCallControl.Commands;

/// <summary>
/// Runs the commands one at a time, in the order they are pushed. A command must not push to the
/// queue and wait for that work, or it waits for itself.
/// </summary>
internal class CommandQueue
{
    private readonly SemaphoreSlim gate = new(1, 1);

    public Task PushToQueue(Action command) => PushToQueue(() =>
    {
        command();
        return Task.CompletedTask;
    });

    public async Task PushToQueue(Func<Task> command)
    {
        await gate.WaitAsync();
        try
        {
            await command();
        }
        finally
        {
            gate.Release();
        }
    }
}
