using RennoRo.Sdk.LanvaRen;
using RennoRo.Sdk.Utilities;

namespace RennoRo.Sdk.Properties;

/// <summary>
/// How an operation aimed at an explicit address retries: after a NACK with an internal error,
/// as the SDK does when it probes addresses.
/// </summary>
static class PropertyRetryStrategy
{
    public static IRetryStrategy Default { get; } = NoReplyRetryStrategy.RetryAfter(NackSubcommand.InternalError);
}
