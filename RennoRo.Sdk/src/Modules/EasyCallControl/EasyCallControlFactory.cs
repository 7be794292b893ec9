using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.CallControl;
using RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl;
using RennoRo.Sdk.Modules.EasyCallControl.Types;
using RennoRo.Sdk.ToolsAndHelpers;

namespace RennoRo.Sdk.Modules.EasyCallControl;

/// <summary>
/// Factory for call control instances.
/// </summary>
public class EasyCallControlFactory : IEasyCallControlFactory
{
    private          Options                      options;
    private readonly CallControlFactory           callControlFactory;
    private readonly CallControlConnectionSearcher connectionSearcher;
    private readonly ILogger                      logger;

    /// <summary>
    /// Initializes a new instance of the <see cref="EasyCallControlFactory"/> class.
    /// </summary>
    /// <param name="coreApi">The core API instance.</param>
    /// <param name="options">The call control options instance.</param>
    public EasyCallControlFactory(IApi coreApi, Options options)
    {
        this.options       = options;
        callControlFactory = new CallControlFactory(coreApi);
        connectionSearcher = new CallControlConnectionSearcher();
        // coreApi must also implement IApiInternal, otherwise this cast throws
        // InvalidCastException.
        logger             = ((IApiInternal)coreApi).Logger;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EasyCallControlFactory"/> class.
    /// </summary>
    /// <param name="coreApi">The core API instance.</param>
    public EasyCallControlFactory(IApi coreApi) : this(coreApi, new Options())
    {
    }

    /// <summary>
    /// Creates a single call control instance for a device.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <param name="initialState">The initial state for the call control.</param>
    /// <returns>The call control instance.</returns>
    /// <exception cref="ArgumentNullException">Thrown if the device is null.</exception>
    /// <exception cref="CallControlError">
    ///     Thrown with code <see cref="CallControlErrorCodes.CallControlNotSupported"/> if the device does not support call control.
    /// </exception>
    public virtual async Task<ISingleCallControl> CreateSingleCallControl(
        IDevice                device,
        SingleInitialState initialState = null
    )
    {
        device = device ?? throw new ArgumentNullException(nameof(device));

        // A null result means no current connection fits the device and options, which is reported
        // as CallControlNotSupported.
        var connection = connectionSearcher.FindBestCallControlConnection(device, options)
                         ?? throw CallControlError.CallControlNotSupported(device);

        // ExternalDevice and BluetoothLe connections are driven through IEasyCallControlChannel;
        // every other type goes through CallControlFactory.
        if (IsNativeCallControlConnection(connection))
        {
            var channel = connection.GetChannel<IEasyCallControlChannel>();
            return new NativeSingleCallControl(connection, channel);
        }

        return await CreateSingleCallControlOverUsb(device, initialState);
    }

    /// <summary>
    /// Creates a call control over USB.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <param name="initialState">The initial state for the call control.</param>
    /// <returns>The call control instance.</returns>
    private async Task<ISingleCallControl> CreateSingleCallControlOverUsb(IDevice device,
        SingleInitialState          initialState)
    {
        var    callControl = await callControlFactory.CreateCallControl(device);
        var    callState       = new CallState();
        // Share() lets all subscribers of this sequence use one upstream subscription. The control
        // instance below gets its own separate Share() of the same signals.
        var    sharedSignals   = callControl.DeviceSignals.Share();
        var callStateController = new CallStateController(
            callControl,
            sharedSignals,
            callState,
            logger
        );

        var scc = new SingleCallControl(
            callControl.Connection,
            callControl.OnDisconnect,
            callControl.DeviceSignals.Share(),
            callStateController,
            callState,
            logger
        );

        // A null initialState leaves the device untouched: no call is started or ended.
        if (initialState != null)
        {
            // CallActive maps to 1 or 0 calls. With 0, SetInitialState runs a start-then-end
            // cycle. Hold is not passed, so it stays false.
            var calls = initialState.CallActive ? 1U : 0U;
            await scc.SetInitialState(calls, initialState.IsMuted);
        }

        return scc;
    }

    /// <summary>
    /// Creates a multi-call control instance for a device.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <param name="initialState">The initial state for the call control.</param>
    /// <returns>The multi-call control instance.</returns>
    /// <exception cref="ArgumentNullException">Thrown if the device is null.</exception>
    /// <exception cref="CallControlError">
    ///     Thrown with code <see cref="CallControlErrorCodes.CallControlNotSupported"/> if the device does not support call control.
    /// </exception>
    public virtual async Task<IMultiCallControl> CreateMultiCallControl(
        IDevice               device,
        MultiInitialState initialState = default
    )
    {
        if(device == null)
        {
            throw new ArgumentNullException(nameof(device));
        }

        var connection = connectionSearcher.FindBestCallControlConnection(device, options)
                         ?? throw CallControlError.CallControlNotSupported(device);

        if (IsNativeCallControlConnection(connection))
        {
            var channel = connection.GetChannel<IEasyCallControlChannel>();
            return new NativeMultiCallControl(logger, connection, channel);
        }

        return await CreateMultiCallControlOverUsb(device, initialState);
    }

    /// <summary>
    /// Creates a multi-call control over USB.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <param name="initialState">The initial state for the call control.</param>
    /// <returns>The multi-call control instance.</returns>
    private async Task<IMultiCallControl> CreateMultiCallControlOverUsb(IDevice device,
        MultiInitialState                               initialState = null)
    {
        var    callControl = await callControlFactory.CreateCallControl(device);
        var    callState       = new CallState();
        var    sharedSignals   = callControl.DeviceSignals.Share();
        var callStateController = new CallStateController(
            callControl,
            sharedSignals,
            callState,
            logger
        );

        var mcc = new MultiCallControl(
            callControl.Connection,
            callControl.OnDisconnect,
            callControl.DeviceSignals.Share(),
            callStateController,
            callState,
            logger
        );

        // MultiInitialState has already validated its flags; SetInitialState checks them again.
        if (initialState != null)
        {
            await mcc.SetInitialState(initialState.OngoingCalls, initialState.IsMuted, initialState.IsOnHold);
        }

        return mcc;
    }

    private static bool IsNativeCallControlConnection(IConnection connection)
    {
        return connection.Type == ConnectionType.ExternalDevice || connection.Type == ConnectionType.BluetoothLe;
    }

    /// <summary>
    /// Determines whether the specified device is a headset and supports call control.
    /// </summary>
    /// <param name="potentialDevice">The device.</param>
    /// <returns><c>true</c> if the device is a headset and supports call control; otherwise, <c>false</c>.</returns>
    public virtual bool SupportsEasyCallControl(IDevice potentialDevice)
    {
        // A null device yields false. Either the SDK path or the native path is enough for true.
        return potentialDevice != null && (HasSdkEasyCallControlSupport(potentialDevice)
                                        || HasNativeEasyCallControlSupport(potentialDevice));
    }

    private bool HasSdkEasyCallControlSupport(IDevice device)
    {
        return device != null && callControlFactory.SupportsCallControl(device);
    }

    private bool HasNativeEasyCallControlSupport(IDevice device)
    {
        // Native support needs the option enabled and at least one current connection exposing the
        // channel. With the option off (the default), this is always false.
        return device != null
               && options.EnableNativeBluetoothCallControl
               && device.CurrentConnections.Any(c => c.HasChannel<IEasyCallControlChannel>());
    }
}
