/*
 * Logs tracking events through the global Serilog logger and flushes them once at exit within a
 * fixed time budget. TrackEvent adds context properties to each event and counts it. Flush lets
 * only the first caller run FlushOnce, which sleeps a random jitter if anything was tracked and
 * then runs closeAndFlush on the thread pool for whatever budget remains. Later callers block on
 * flushFinished until that flush ends or the budget runs out.
 */
using Serilog;
using System.Diagnostics;
using System.Threading.Tasks;
using static System.DateTimeOffset;
using static System.Runtime.InteropServices.RuntimeInformation;

namespace QuavaVia.Tracking;

public class TrackingService : ITrackingService
{
    private readonly ICorrelationIdProvider correlationIdProvider;
    private readonly IInstalledVersionProvider installedVersionProvider;
    private readonly TimeSpan flushBudget;
    private readonly TimeSpan maxJitter;
    private readonly Func<TimeSpan, TimeSpan> jitterSource;
    private readonly Action<TimeSpan> sleep;
    private readonly Action closeAndFlush;
    private int trackedEvents;
    /// <summary>
    /// Set to 1 by the first Flush call; Interlocked.Exchange makes the check and the set one step,
    /// so two threads cannot both run FlushOnce.
    /// </summary>
    private int flushStarted;
    private long flushStartTimestamp;

    public TrackingService(
        ICorrelationIdProvider correlationIdProvider,
        IInstalledVersionProvider installedVersionProvider) : this(
        correlationIdProvider,
        installedVersionProvider,
        TelemetrySettings.ExitFlushBudget,
        TelemetrySettings.MaxExitJitter,
        RandomJitter,
        Thread.Sleep,
        Log.CloseAndFlush)
    { }

    private readonly ManualResetEventSlim flushFinished = new(false);

    internal TrackingService(
        ICorrelationIdProvider correlationIdProvider,
        IInstalledVersionProvider installedVersionProvider,
        TimeSpan flushBudget,
        TimeSpan maxJitter,
        Func<TimeSpan, TimeSpan> jitterSource,
        Action<TimeSpan> sleep,
        Action closeAndFlush)
    {
        this.correlationIdProvider = correlationIdProvider;
        this.installedVersionProvider = installedVersionProvider;
        this.flushBudget = flushBudget;
        // The jitter is capped so at least MinSendTime of the budget is left for sending. With a 3
        // s budget and a 1 s minimum the cap is 2 s, and a budget under 1 s gives a cap of zero.
        var maxJitterBudget = flushBudget - TelemetrySettings.MinSendTime;
        if (maxJitterBudget < TimeSpan.Zero)
        {
            maxJitterBudget = TimeSpan.Zero;
        }
        this.maxJitter = maxJitter < maxJitterBudget ? maxJitter : maxJitterBudget;
        this.jitterSource = jitterSource;
        this.sleep = sleep;
        this.closeAndFlush = closeAndFlush;
    }

    internal Task? PendingSend { get; private set; }

    public void Flush()
    {
        if (Interlocked.Exchange(ref flushStarted, 1) == 1)
        {
            WaitForFirstFlush();
            return;
        }

        Interlocked.Exchange(ref flushStartTimestamp, Stopwatch.GetTimestamp());
        try
        {
            FlushOnce();
        }
        finally
        {
            // This is set in finally so that waiting callers are released even if FlushOnce
            // throws.
            flushFinished.Set();
        }
    }

    private void WaitForFirstFlush()
    {
        var startedAt = Interlocked.Read(ref flushStartTimestamp);
        // A start time of zero means the first flush has not stored its start yet, so it counts as
        // no time elapsed. If the first flush began 1.2 s ago with a 3 s budget, this call waits
        // at most 1.8 s.
        var elapsed = startedAt == 0 ? TimeSpan.Zero : Stopwatch.GetElapsedTime(startedAt);
        var remainingBudget = flushBudget - elapsed;
        if (remainingBudget > TimeSpan.Zero)
        {
            flushFinished.Wait(remainingBudget);
        }
    }

    private void FlushOnce()
    {
        var stopwatch = Stopwatch.StartNew();

        if (Volatile.Read(ref trackedEvents) > 0)
        {
            var jitter = jitterSource(maxJitter);
            // Clamps values from injected jitter sources that exceed the cap.
            if (jitter > maxJitter)
            {
                jitter = maxJitter;
            }

            if (jitter > TimeSpan.Zero)
            {
                sleep(jitter);
            }
        }

        var flushTask = Task.Run(() =>
        {
            try
            {
                closeAndFlush();
            }
            catch
            {
                // Fire-and-forget: ignore telemetry backend failures
            }
        });
        PendingSend = flushTask;

        // The stopwatch started before the jitter, so a 2 s sleep in a 3 s budget leaves the flush
        // about 1 s.
        var remainingBudget = flushBudget - stopwatch.Elapsed;
        if (remainingBudget > TimeSpan.Zero)
        {
            flushTask.Wait(remainingBudget);
        }
    }

    private static TimeSpan RandomJitter(TimeSpan max)
    {
        return TimeSpan.FromMilliseconds(Random.Shared.NextDouble() * max.TotalMilliseconds);
    }

    public void TrackEvent(ITrackingEvent trackingEvent)
    {
        if (AppSettings.TelemetryDisabled)
        {
            return;
        }

        var properties = TelemetryEventPropertyBuilder.Build(
            trackingEvent.Properties,
            correlationIdProvider.CorrelationId,
            UtcNow,
            OSDescription,
            ResolveCliVersion());

        var logger = Log
            .ForContext("EventName", trackingEvent.EventName)
            .ForContext("Properties", properties, destructureObjects: true);

        // Failed commands are logged at Error level and everything else at Information. The
        // message is empty because the data travels in the EventName and Properties context
        // values.
        if (trackingEvent is CommandFailedEvent)
        {
            logger.Error(string.Empty);
        }
        else
        {
            logger.Information(string.Empty);
        }

        // When telemetry is disabled the method returns before this point, so nothing is counted
        // and Flush then skips the jitter.
        Interlocked.Increment(ref trackedEvents);
    }

    private string ResolveCliVersion()
    {
        try
        {
            return TelemetryEventPropertyBuilder.NormalizeCliVersion(installedVersionProvider.GetInstalledVersion());
        }
        catch
        {
            return TelemetryPayloadContract.CliVersionUnknown;
        }
    }
}
