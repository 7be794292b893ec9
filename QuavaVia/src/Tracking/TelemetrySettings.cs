namespace QuavaVia.Tracking;

internal static class TelemetrySettings
{
    /// <summary>
    /// The flush budget must exceed MinSendTime, otherwise jitter is reduced to zero.
    /// </summary>
    public static readonly TimeSpan ExitFlushBudget = TimeSpan.FromSeconds(3);
    public static readonly TimeSpan HttpRequestTimeout = TimeSpan.FromSeconds(2);
    public static readonly TimeSpan MaxExitJitter = TimeSpan.FromSeconds(2);
    /// <summary>
    /// The day-long period means batches are not sent on a timer, leaving delivery to the flush on
    /// exit.
    /// </summary>
    public static readonly TimeSpan SinkPeriod = TimeSpan.FromDays(1);
    public static readonly TimeSpan MinSendTime = TimeSpan.FromSeconds(1);

    // The default 100 second timeout is longer than this CLI process, so set the
    // timeout explicitly.
    public static HttpClient CreateHttpClient() => new()
    {
        Timeout = HttpRequestTimeout
    };
}
