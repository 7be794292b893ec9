using System;
using System.Linq;
using System.Threading.Tasks;
using RennoRo.Sdk.LanvaRen;

namespace RennoRo.Sdk.Utilities;

/// <summary>Runs a task again, up to a number of attempts, while its failure is one to retry.</summary>
internal sealed class RetryStrategy(int attempts, Func<Exception, bool> shouldRetry) : IRetryStrategy
{
    /// <summary>Three attempts when the device does not answer in time or answers with an internal error.</summary>
    public static IRetryStrategy Default { get; } = new RetryStrategy(3, e =>
        e is ReplyTimeoutException || e is NackException nack && nack.Nack == NackSubcommand.InternalError);

    public async Task Retry(Func<Task> task) => await Retry(async () =>
    {
        await task();
        return true;
    });

    public async Task<T> Retry<T>(Func<Task<T>> task)
    {
        for (var attempt = 1; ; attempt++)
        {
            try
            {
                return await task();
            }
            catch (Exception e) when (attempt < attempts && shouldRetry(e))
            {
            }
        }
    }
}

/// <summary>Never retries when no reply comes; retries only after the given NACKs.</summary>
internal static class NoReplyRetryStrategy
{
    private const int Attempts = 3;

    public static IRetryStrategy RetryAfter(params NackSubcommand[] nacks)
        => new RetryStrategy(Attempts, e => e is NackException nack && nacks.Contains(nack.Nack));
}
