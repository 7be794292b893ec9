/*
 * Sends an unsolicited GNP event carrying a serialised context value and immediately returns the
 * unchanged context.
 */
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.LanvaRen;
using RennoRo.Sdk.GNP;
using System;
using System.Reactive.Linq;
using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties.Gnp;

class GnpSendEvent : GnpOperation
{
    readonly string src;
    public GnpSendEvent(Subcommand subcommand,
                         Address address,
                         IByteConverter convert,
                         string src, JsonNode srcJson) : base(subcommand, address, convert, srcJson)
    {
        this.src = src;
    }

    public override IObservable<Context> Perform(Context ctx, IDevice device)
    {
        var channel = device.GetDefaultGnpChannel();

        // Reads with the plain indexer, unlike GnpWrite, which uses GetMandatory for names other
        // than "return".
        var bytes = Convert.Serialize(ctx[src]);

        // The send happens during Perform; subscribers only see the context afterwards.
        channel.SendEventToConfigurableAddress(this.GnpAddress, Subcommand, ToPacketData(bytes));

        return Observable.Return(ctx);
    }
}
