/*
 * Finds the GNP address a device answers on by reading its type from each candidate address in
 * turn. The first address that replies within the timeout is returned together with the device
 * type from that reply. Any failure moves on to the next address. If the list runs out or
 * cancellation is seen, DeviceDisconnectedException is thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.GNP;
using RennoRo.Sdk.LanvaRen;
using Address = RennoRo.Sdk.LanvaRen.Address;

namespace RennoRo.Sdk.ConnectionDetection;

internal class GnpAddressProbe : IGnpAddressProbe
{
    private static readonly TimeSpan ProbeTimeout = TimeSpan.FromMilliseconds(2500);

    /// <summary>
    /// Probe order matters: the first responder wins, so the headset over USB is preferred over the
    /// base.
    /// </summary>
    private static readonly Address[] ProbeGnpAddresses = [
        Address.HeadsetViaUsb, Address.Base, Address.Cradle, Address.Headset1,
        Address.HeadsetViaCradle
    ];


    public async Task<(Address, DeviceType)> GetPreferredGnpAddress(IGnpCommunicationChannel gnpChannel,
        IEnumerable<Address>? candidateAddresses = null, CancellationToken cancellationToken = default)
    {
        candidateAddresses ??= ProbeGnpAddresses;

        foreach (var address in candidateAddresses)
        {
            // Cancellation is only checked between probes; a read in flight runs until it replies
            // or times out.
            if (cancellationToken.IsCancellationRequested)
                break;

            try
            {
                var deviceVariant = await gnpChannel.Read(address, IdentSubcommand.Type, ProbeTimeout)
                    .Deserialize(DeviceVariant.Deserialize);

                return (address, deviceVariant.Type);
            }
            catch (Exception)
            {
            }
        }

        throw new DeviceDisconnectedException(
            $"No GNP address responded to probing. Tried: {string.Join(",", candidateAddresses)}");
    }
}
