/*
 * Builds ICallControl instances for devices. The constructor takes the logger and transport from
 * the core API's internal interface. It also creates one FenlarioDirect detector and one shared
 * Softphone, whose focus stream is handed to every CallControl it creates. CreateCallControl
 * confirms support, asks whether FenlarioDirect is installed and picks the best SDK call-control
 * connection. It then wraps that connection in a device call lock. When FenlarioDirect is absent,
 * it also sets the default telephony feature before constructing the CallControl.
 */
using System.Threading.Tasks;
using RennoRo.Sdk.Comm;
using RennoRo.Sdk.Comm.Hid;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.GNP;
using RennoRo.Sdk.Modules.CallControl.CallLock;
using RennoRo.Sdk.Modules.CallControl.DeviceInit;
using RennoRo.Sdk.Modules.EasyCallControl;

namespace RennoRo.Sdk.Modules.CallControl;

/// <summary>
///     Domain Factory for creating Call Controls based on the device
/// </summary>
public class CallControlFactory : ICallControlFactory
{
    private readonly CallControlConnectionSearcher callControlConnectionSearcher;
    private readonly ILogger logger;
    private readonly ITransport transport;
    private readonly Softphone softphone;

    private readonly FenlarioDirectDetector fenlarioDirectDetector;

    public CallControlFactory(IApi coreApi)
    {
        logger = ((IApiInternal)coreApi).Logger;
        transport = ((IApiInternal)coreApi).Transport;

        fenlarioDirectDetector = new FenlarioDirectDetector(coreApi);

        softphone = new Softphone(transport, fenlarioDirectDetector, logger);
        // The shared softphone information is taken from the core API configuration once, at
        // construction.
        softphone.SetSharedSoftphoneInfo(coreApi.Config);
        callControlConnectionSearcher = new CallControlConnectionSearcher();
    }

    public async Task<ICallControl> CreateCallControl(IDevice device)
    {
        logger.Write("Creating ICallControl for " + device.Name, LogLevel.Info, StackLayer.NetLib);
        // Support means the same connection search used below finds a connection, so unsupported
        // devices fail before any awaits.
        if (!SupportsCallControl(device))
            throw CallControlError.CallControlNotSupported(device);

        // The detection result decides whether the default telephony feature is set further down.
        var fenlarioDirectDetected = await fenlarioDirectDetector.IsFenlarioDirectInstalled();

        // The null-forgiving operator relies on the support check above having found a connection
        // with this same search.
        var connectionToUse = callControlConnectionSearcher.FindBestSdkCallControlConnection(device)!;

        // The lock is tied to this chosen connection and goes through the transport.
        var deviceCallLock = new DeviceCallLock(new ConnectionCallLock(transport), device, connectionToUse, logger);

        // The chosen connection qualified by having a HID channel, so this channel is expected to
        // exist.
        var hidChannel = connectionToUse.GetChannel<IHidIOChannel>();

        // The default telephony feature is set here only when FenlarioDirect is not detected.
        if (!fenlarioDirectDetected)
        {
            // A device without GNP (HID only) has no default GNP channel; the selector then gets null.
            var gnpChannel = device.CurrentConnections.SelectChannel<IDefaultGnpChannel>().FirstOrDefault();
            await TelephonyUsagePageSelector.SetDefaultTelephonyFeature(hidChannel, gnpChannel);
        }


        // The device, connection, HID channel, call lock and softphone focus stream are handed
        // over together; the CallControl uses only these.
        return new CallControl(device, connectionToUse, hidChannel, deviceCallLock, softphone.SoftphoneInFocus, logger);
    }

    public bool SupportsCallControl(IDevice device)
    {
        logger.Write("Checking if " + device.Name + " has call control functionalities.");
        // Same search as CreateCallControl, so the two methods agree on which devices are
        // supported.
        return callControlConnectionSearcher.FindBestSdkCallControlConnection(device) != null;
    }
}
