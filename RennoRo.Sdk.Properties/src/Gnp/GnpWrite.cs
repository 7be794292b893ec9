/*
 * Serialises a context value and writes it to the device over GNP, using the retrying channel when
 * an address is configured.
 */
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.LanvaRen;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties.Gnp;

class GnpWrite : GnpOperation
{
    readonly string src;
    public GnpWrite(Subcommand subcommand,
                      Address address,
                      IByteConverter convert,
                      string src, JsonNode srcJson) : base(subcommand, address, convert, srcJson)
    {
        this.src = src;
    }

    public override IObservable<Context> Perform(Context ctx, IDevice device)
    {
        var channel = GetDefaultGnpChannel(device);

        // Names other than "return" go through GetMandatory with the source JSON; "return" uses
        // the plain indexer.
        var json = src != "return" ? ctx.GetMandatory(src, this.SrcJson) : ctx[src];

        var bytes = Convert.Serialize(json);

        var request = ToPacketData(bytes);

        // The write is issued when Perform runs; the observable emits the context after it
        // completes.
        return channel.WriteToConfigurableAddress(GnpAddress, Subcommand, request)
                      .ToObservable()
                      .Select(_ => ctx);
    }
}
