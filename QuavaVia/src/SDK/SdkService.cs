/*
 * Wraps a device SDK behind ISdkService. InitializeAsync creates an API instance, waits for both
 * the property factory and the first device scan, and publishes them only if no fatal error or
 * timeout got there first. Each device query, watch and action calls InitializeAsync first
 * whenever the initialized flag is false, then walks the current devices and matches them by
 * product ID. A fatal SDK error on the live instance parks it in staleApi, where the next
 * InitializeAsync or Shutdown disposes it. If a watch is active, it is instead disposed at once
 * and output is flushed with code 100.
 */
using System.Reactive.Linq;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.DeviceModeling;
using RennoRo.Sdk.Properties;
using Newtonsoft.Json.Linq;
using Serilog;
using Serilog.Core;

namespace QuavaVia.SDK;

/// <summary>
/// Wraps one Fenlario SDK instance for the CLI commands. State shared with SDK event callbacks (api,
/// propertyFactory, initialized, staleApi) is swapped under stateLock so a fatal error and a
/// shutdown never both dispose the same instance.
/// </summary>
public class SdkService : ISdkService
{
    private readonly object stateLock = new();
    /// <summary>
    /// Set only after api and propertyFactory are both assigned, and cleared by Shutdown and by a
    /// fatal error on the live instance. The public methods read it without the lock as a quick
    /// check.
    /// </summary>
    private bool initialized;
    private IApi? api;
    private IPropertyFactory? propertyFactory;
    /// <summary>
    /// Instance retired by a fatal error whose disposal was deferred; DisposeStaleApi takes and
    /// disposes it.
    /// </summary>
    private IApi? staleApi;
    /// <summary>
    /// Product IDs registered by AddPropertyWatch; a removal of one of them is reported with exit
    /// code 120 by the subscription made in InitializeAsync.
    /// </summary>
    private readonly HashSet<int> watchedDevices = new();
    /// <summary>
    /// Set by either watch method; decides whether a fatal SDK error disposes the instance
    /// immediately and flushes with code 100.
    /// </summary>
    private bool watching;
    /// <summary>
    /// File logger for SDK log events, created only when diagnostics are enabled, replaced on each
    /// initialization and disposed by Shutdown.
    /// </summary>
    private Serilog.Core.Logger? sdkLogger;

    private static readonly TimeSpan DefaultInitializationTimeout = TimeSpan.FromSeconds(90);
    private readonly IOutputWriter outputWriter;
    /// <summary>
    /// Factories for the SDK instance and its property factory. The public constructor supplies
    /// real ones, while the internal constructor accepts any.
    /// </summary>
    private readonly Func<IApi> apiFactory;
    private readonly Func<IApi, Task<IPropertyFactory>> propertyFactoryFactory;
    private readonly TimeSpan initializationTimeout;

    /// <summary>
    /// SDK debug logging follows AppSettings.DiagnosticsEnabled, properties may come from
    /// AppSettings.CustomPropertyFilePath, and startup is limited to 90 seconds.
    /// </summary>
    public SdkService(IOutputWriter outputWriter)
        : this(
            outputWriter,
            () => Init.InitSdk(new Config
            {
                DebugLogging = AppSettings.DiagnosticsEnabled
            }),
            sdkApi => CreatePropertyFactory(sdkApi, AppSettings.CustomPropertyFilePath),
            DefaultInitializationTimeout)
    {
    }

    internal SdkService(
        IOutputWriter outputWriter,
        Func<IApi> apiFactory,
        Func<IApi, Task<IPropertyFactory>> propertyFactoryFactory,
        TimeSpan initializationTimeout)
    {
        this.outputWriter = outputWriter;
        this.apiFactory = apiFactory;
        this.propertyFactoryFactory = propertyFactoryFactory;
        this.initializationTimeout = initializationTimeout;
    }

    public async Task InitializeAsync()
    {
        // After success this is a no-op; after Shutdown or a fatal error the flag is false again,
        // so a new instance is built.
        if (initialized)
        {
            return;
        }

        // An instance retired by an earlier fatal error is disposed before its replacement is
        // created.
        DisposeStaleApi();
        var newApi = apiFactory();
        // RunContinuationsAsynchronously keeps the awaiting code from running inline on the thread
        // that raises FatalError.
        var fatalError = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        // The handler captures newApi. During startup api is not yet newApi, so OnFatalError
        // returns early and only the completion source records the failure.
        newApi.FatalError += (_, _) =>
        {
            fatalError.TrySetResult();
            OnFatalError(newApi);
        };

        if (AppSettings.DiagnosticsEnabled)
        {
            // The logger of an earlier instance is released first, so one logger holds the file.
            sdkLogger?.Dispose();
            // The subscription captures this local logger, and MapLevel translates the SDK's
            // levels.
            var logger = sdkLogger = CreateSdkLogger();
            newApi.LogEvents.Subscribe(logEvent =>
                logger.Write(MapLevel(logEvent.Level), logEvent.Message));
        }

        try
        {
            var startup = CompleteStartup(newApi);
            // Three outcomes race here: startup finishing, a fatal error, or the timeout. With the
            // 90-second default, a scan still running at 90 s lets the delay win and a
            // TimeoutException is thrown.
            Task[] startupTasks =
            [
                startup,
                fatalError.Task,
                Task.Delay(initializationTimeout)
            ];
            var completedTask = await Task.WhenAny(startupTasks);
            // The fatal check comes first, so a fatal error wins even when startup also finished.
            if (fatalError.Task.IsCompleted)
            {
                throw StoppedDuringInitialization();
            }
            if (completedTask != startup)
            {
                throw new TimeoutException(
                    $"The Fenlario SDK did not finish initializing within {initializationTimeout.TotalSeconds} seconds.");
            }

            // Startup has already completed, and awaiting it rethrows any failure from the
            // property factory or the scan.
            var preparedPropertyFactory = await startup;

            // A fatal error before this lock is caught by this check. One after it finds api equal
            // to newApi, so OnFatalError retires the instance.
            lock (stateLock)
            {
                if (fatalError.Task.IsCompleted)
                {
                    throw StoppedDuringInitialization();
                }

                api = newApi;
                propertyFactory = preparedPropertyFactory;
                initialized = true;
            }
        }
        catch
        {
            // On any failure, including a timeout, nothing has been published yet, so the
            // unpublished instance is disposed and the exception rethrown.
            DisposeApi(newApi);
            throw;
        }

        // Subscribed only after success; removals of devices not in watchedDevices are ignored.
        newApi.DeviceRemoved.Subscribe(d =>
        {
            if (watchedDevices.Contains(d.ProductId))
            {
                outputWriter.WriteError($"The watched device {d.ProductId} has been disconnected. Shutting down...");
                outputWriter.Flush(120);
            }
        });
    }

    private static InvalidOperationException StoppedDuringInitialization() =>
        new("The Fenlario SDK stopped unexpectedly while initializing.");

    /// <summary>
    /// With no custom path, the SDK's built-in property definitions are used. Otherwise the path is
    /// checked first, so a missing file raises FileNotFoundException before the SDK reads it.
    /// </summary>
    internal static Task<IPropertyFactory> CreatePropertyFactory(IApi sdkApi, string? customPropertyFilePath)
    {
        if (customPropertyFilePath is null)
        {
            return new PropertyModule(sdkApi).CreatePropertyFactory();
        }

        var propertyFilePath = ValidateCustomPropertyFile(customPropertyFilePath);
        return new PropertyModule(sdkApi).CreatePropertyFactoryFromFile(propertyFilePath);
    }

    /// <summary>
    /// Path.GetFullPath resolves a relative path against the current directory, and that absolute
    /// path is both returned and quoted in the error.
    /// </summary>
    internal static string ValidateCustomPropertyFile(string customPropertyFilePath)
    {
        var propertyFilePath = Path.GetFullPath(customPropertyFilePath);
        if (!File.Exists(propertyFilePath))
        {
            throw new FileNotFoundException(
                $"Custom property file '{propertyFilePath}' from FENLARIO_CLI_DEFINITION_PATH does not exist.",
                propertyFilePath);
        }

        return propertyFilePath;
    }

    /// <summary>
    /// Builds the property factory, then waits for the first InitialScanComplete notification
    /// before handing it back.
    /// </summary>
    private async Task<IPropertyFactory> CompleteStartup(IApi sdkApi)
    {
        var preparedPropertyFactory = await propertyFactoryFactory(sdkApi);
        await sdkApi.InitialScanComplete.FirstAsync();
        return preparedPropertyFactory;
    }

    /// <summary>
    /// State is cleared under the lock, so a concurrent fatal error no longer matches api. Disposal
    /// of the current instance, any stale instance and the SDK logger then happens outside the
    /// lock, and the next device call re-initializes.
    /// </summary>
    public void Shutdown()
    {
        IApi? currentApi;
        lock (stateLock)
        {
            currentApi = api;
            api = null;
            propertyFactory = null;
            initialized = false;
        }

        DisposeStaleApi();
        if (currentApi is not null)
        {
            DisposeApi(currentApi);
        }
        sdkLogger?.Dispose();
        sdkLogger = null;
    }

    /// <summary>
    /// Errors from instances other than the live api are ignored: failed startups, shut-down
    /// instances and replaced ones. Otherwise the instance is retired and initialized cleared, so
    /// the next call builds a new one.
    /// </summary>
    private void OnFatalError(IApi failedApi)
    {
        bool shouldExit;
        lock (stateLock)
        {
            if (!ReferenceEquals(api, failedApi))
            {
                return;
            }

            staleApi = failedApi;
            api = null;
            propertyFactory = null;
            initialized = false;
            shouldExit = watching;
        }

        // Without an active watch, disposal waits for the next InitializeAsync or Shutdown.
        if (!shouldExit)
        {
            return;
        }

        DisposeStaleApi();
        outputWriter.WriteError("The Fenlario SDK stopped unexpectedly. Watching has ended. Shutting down...");
        outputWriter.Flush(100);
    }

    /// <summary>
    /// staleApi is taken and cleared under the lock, so only one caller receives a given instance
    /// to dispose.
    /// </summary>
    private void DisposeStaleApi()
    {
        IApi? currentApi;
        lock (stateLock)
        {
            currentApi = staleApi;
            staleApi = null;
        }

        if (currentApi is not null)
        {
            DisposeApi(currentApi);
        }
    }

    /// <summary>
    /// Disposal is best effort: non-disposable instances are skipped, and a throwing Dispose is
    /// logged as a warning instead of propagating.
    /// </summary>
    private static void DisposeApi(IApi sdkApi)
    {
        try
        {
            (sdkApi as IDisposable)?.Dispose();
        }
        catch (Exception e)
        {
            Log.Warning(e, "Failed to dispose the Fenlario SDK instance");
        }
    }

    /// <summary>
    /// Reads model parameters for each current device. When they are not GnpDeviceModelParameters,
    /// Variant and FirmwareVersion become "N/A", and an empty or null serial number also shows as
    /// "N/A".
    /// </summary>
    public async Task<List<Device>> ListDevices()
    {
        if (!initialized)
        {
            await InitializeAsync();
        }

        var result = new List<Device>();
        var provider = new DeviceModelParametersProvider();

        foreach (var device in api!.CurrentDevices)
        {
            try
            {
                var gnpParameters =
                    await provider.GetDeviceModelParameters(device) as GnpDeviceModelParameters;

                var d = new Device
                {
                    VendorId = device.VendorId,
                    ProductId = device.ProductId,
                    Variant = gnpParameters?.Variant?.HexForm ?? "N/A",
                    FirmwareVersion = gnpParameters?.FirmwareVersion.ToString() ?? "N/A",
                    SerialNumber = string.IsNullOrEmpty(device.SerialNumber)
                        ? "N/A"
                        : device.SerialNumber,
                    Name = device.Name
                };

                result.Add(d);
            }
            catch
            {
                // ignore devices we cannot read
            }
        }

        return result;
    }

    /// <summary>
    /// Returns one entry per connected device matching pid, so two units give two entries and none
    /// gives an empty list.
    /// </summary>
    public async Task<List<PropertyResult>> GetProperty(int pid, string propertyName)
    {
        if (!initialized)
        {
            await InitializeAsync();
        }

        var list = new List<PropertyResult>();

        foreach (var device in api!.CurrentDevices)
        {
            if (device.ProductId == pid)
            {
                var properties = await propertyFactory!.CreateProperties(device, new[] { propertyName });
                var value = await properties[propertyName].Get();

                var result = new PropertyResult
                {
                    ProductId = device.ProductId,
                    SerialNumber = device.SerialNumber,
                    Name = propertyName,
                    Value = value
                };
                list.Add(result);
            }
        }

        return list;
    }

    /// <summary>
    /// Each matching device gets one transaction holding every given property, committed together.
    /// Devices are handled in turn, and an exception stops the remaining ones.
    /// </summary>
    public async Task SetProperty(int pid, Dictionary<string, JToken> properties)
    {
        if (!initialized)
        {
            await InitializeAsync();
        }

        foreach (var device in api!.CurrentDevices)
        {
            if (device.ProductId == pid)
            {
                var deviceProperties = await propertyFactory!.CreateProperties(device, properties.Keys.ToArray());

                var transaction = deviceProperties.StartTransaction();
                foreach (var keyValuePair in properties)
                {
                    transaction.SetProperty(keyValuePair.Key, keyValuePair.Value);
                }

                await transaction.Commit();
            }
        }
    }

    /// <summary>
    /// Polls every 5 seconds for up to 2 minutes, delaying before each check. A device back at 12 s
    /// is missed at about 10 s and found at about 15 s. Because ListDevices skips devices it cannot
    /// read, such a device does not count as ready.
    /// </summary>
    public async Task WaitForDeviceReady(int pid)
    {
        if (!initialized)
        {
            await InitializeAsync();
        }

        var timeout = TimeSpan.FromMinutes(2);
        var retryInterval = TimeSpan.FromSeconds(5);
        var start = DateTime.UtcNow;

        while (DateTime.UtcNow - start < timeout)
        {
            await Task.Delay(retryInterval);
            var devices = await ListDevices();

            if (devices.Any(d => d.ProductId == pid))
            {
                return;
            }
        }

        throw new TimeoutException($"Device with PID '{pid}' not found within {timeout.TotalMinutes} minutes.");
    }
    
    
    /// <summary>
    /// Writes to sdk4.txt in AppSettings.LogFileFolder, rolling at 104857600 bytes (100 MiB) and
    /// keeping at most 3 files, with no time-based rolling.
    /// </summary>
    private static Serilog.Core.Logger CreateSdkLogger() =>
        new LoggerConfiguration()
            .WriteTo.File(Path.Combine(AppSettings.LogFileFolder, "sdk4.txt"),
                outputTemplate: "[{Timestamp:O}] {Level}: {Message}{NewLine}",
                rollOnFileSizeLimit: true,
                fileSizeLimitBytes: 104857600,
                retainedFileCountLimit: 3,
                rollingInterval: RollingInterval.Infinite)
            .CreateLogger();

    /// <summary>
    /// Unrecognized SDK levels are logged as Information.
    /// </summary>
    private static Serilog.Events.LogEventLevel MapLevel(LogLevel level) => level switch
    {
        LogLevel.Debug => Serilog.Events.LogEventLevel.Debug,
        LogLevel.Info => Serilog.Events.LogEventLevel.Information,
        LogLevel.Warning => Serilog.Events.LogEventLevel.Warning,
        LogLevel.Error => Serilog.Events.LogEventLevel.Error,
        _ => Serilog.Events.LogEventLevel.Information
    };
    
    /// <summary>
    /// Returns the watch stream of the first matching device whose property is watchable. The start
    /// message is flushed with the success code before the caller subscribes. Adding pid to
    /// watchedDevices enables the disconnect report.
    /// </summary>
    public async Task<IObservable<PropertyValue>> AddPropertyWatch(int pid, string propertyName)
    {
        if (!initialized)
        {
            await InitializeAsync();
        }

        foreach (var device in api!.CurrentDevices)
        {
            if (device.ProductId == pid)
            {
                var properties = await propertyFactory!.CreateProperties(device, new[] { propertyName });
                var property = properties[propertyName];

                if (property.IsWatchable)
                {
                    outputWriter.WriteInformation($"Start watching property event '{propertyName}' for PID {pid}");
                    outputWriter.Flush((int)ExitCode.Success);
                    watchedDevices.Add(pid);
                    watching = true;

                    return property.Watch;
                }
            }
        }

        // Reached when no device has pid or none offers a watchable property; the error is flushed
        // with code 110 before the exception is thrown.
        var message = $"Failed to watch property event '{propertyName}'";
        outputWriter.WriteError(message);
        outputWriter.Flush(110);
        throw new InvalidOperationException(message);
    }
    
    /// <summary>
    /// Event names match case-insensitively, e.g. "DeviceRemoved" selects the removal stream. No
    /// PID is added to watchedDevices, so this watch triggers no disconnect report.
    /// </summary>
    public async Task<IObservable<IDevice>> AddDeviceWatch(string eventName)
    {
        if (!initialized)
        {
            await InitializeAsync();
        }

        if ("deviceAdded".Equals(eventName, StringComparison.OrdinalIgnoreCase))
        {
            outputWriter.WriteInformation("Start watching device added events");
            outputWriter.Flush((int)ExitCode.Success);
            watching = true;
            return api!.DeviceAdded;
        }

        if ("deviceRemoved".Equals(eventName, StringComparison.OrdinalIgnoreCase))
        {
            outputWriter.WriteInformation("Start watching device removed events");
            outputWriter.Flush((int)ExitCode.Success);
            watching = true;
            return api!.DeviceRemoved;
        }

        var message = $"Failed to watch device event '{eventName}'";
        outputWriter.WriteError(message);
        outputWriter.Flush(110);
        throw new InvalidOperationException(message);
    }

    /// <summary>
    /// Runs the named property as an action in a transaction on each matching device. When no
    /// device matches, nothing happens and no error is raised.
    /// </summary>
    public async Task CallProperty(int pid, string name)
    {
        if (!initialized)
        {
            await InitializeAsync();
        }

        foreach (var device in api!.CurrentDevices)
        {
            if (device.ProductId == pid)
            {
                var deviceProperties = await propertyFactory!.CreateProperties(device, new[] { name });

                var transaction = deviceProperties.StartTransaction();
                transaction.Execute(name);
                await transaction.Commit();
            }
        }
    }
}
