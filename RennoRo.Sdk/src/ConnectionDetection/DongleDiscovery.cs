using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using RennoRo.Sdk.ConnectionDetection.Gnp;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.GNP;
using RennoRo.Sdk.LanvaRen;
using Address = RennoRo.Sdk.LanvaRen.Address;

namespace RennoRo.Sdk.ConnectionDetection;

internal static class DongleDiscovery
{
    /// <summary>
    ///     Send a GNP Attach event to check if a headset is connected to the dongle.
    ///     Waits for the headset to connect or not, for the given timeout.
    /// </summary>
    /// <param name="evt">Event that contains the connection</param>
    /// <returns>A task containing true if a device is connected to the dongle, otherwise false</returns>
    public static async Task<bool> HasChildDevice(IConnectionEvent evt, TimeSpan childDiscoveryPatience)
    {
        if (!evt.Connection.TryGetChannel<IDefaultGnpChannel>(out var gnpChannel))
            return false;

        IConnectableObservable<bool> attachEvents = gnpChannel.Events
            .Where(p => p.Subcommand == DeviceSubcommand.AttachEvent)
            .Timeout(childDiscoveryPatience)
            .Select(_ => true)
            .Catch<bool, TimeoutException>(ex => Observable.Return(false))
            .Replay(1);
        var connection = attachEvents.Connect();

        try
        {
            gnpChannel.SendEvent(DeviceSubcommand.AttachEvent, AttachEvent.FromPc);

            // Receives the first value, in case it timed-out it will return the default value (false)
            return await attachEvents.FirstAsync();
        }
        finally
        {
            connection.Dispose();
        }
    }

    /// <summary>
    /// Any NACK, reply timeout or disconnect counts as no device at that address; other exceptions
    /// propagate.
    /// </summary>
    public static async Task<bool> HasChildDeviceAt(IConnectionEvent evt, Address address)
    {
        if (!evt.Connection.TryGetChannel<IDefaultGnpChannel>(out var gnpChannel))
            return false;

        try
        {
            await gnpChannel.Read(address, IdentSubcommand.Type);

            return true;
        }
        catch (NackException)
        {
            return false;
        }
        catch (ReplyTimeoutException)
        {
            return false;
        }
        catch (DeviceDisconnectedException)
        {
            return false;
        }
    }

    /// <summary>
    /// Does nothing when the connection has no default GNP channel.
    /// </summary>
    public static void SendGnpAttachEvent(IConnectionEvent evt)
    {
        if (!evt.Connection.TryGetChannel<IDefaultGnpChannel>(out var gnpChannel)) return;

        gnpChannel.SendEvent(DeviceSubcommand.AttachEvent, AttachEvent.FromPc);
    }
}
