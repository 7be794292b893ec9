/*
 * Reads a value from the device over GNP and stores the converted reply in the context under
 * OutputVariable. It can optionally send a request payload built from another context value.
 */
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.LanvaRen;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace RennoRo.Sdk.Properties.Gnp;

class GnpRead : GnpOperation
{
    internal GnpRead(Subcommand subcommand,
                                   Address address, IByteConverter convert,
                                   string dst, JsonNode srcJson) : base(subcommand, address, convert, srcJson)
    {
        OutputVariable = dst;
    }
    public string OutputVariable { get; }
    public RequestConvert RequestConvert { get; set; }

    /// <summary>
    /// The read starts as soon as Perform is called, not on subscription; the observable emits the
    /// context once the read finishes, or carries its exception.
    /// </summary>
    public override IObservable<Context> Perform(Context ctx, IDevice device) =>
           UpdateContextFromRead(ctx, device)
            .ToObservable()
            .Select(_ => ctx);

    async Task UpdateContextFromRead(Context ctx, IDevice device)
    {
        var channel = GetDefaultGnpChannel(device);
        var request = GetReadParameters(ctx);

        PacketData res = await channel.ReadFromConfigurableAddress(GnpAddress, this.Subcommand, request);

        ctx[OutputVariable] = Convert.Deserialize(res.GetBytes());
    }

    PacketData GetReadParameters(Context ctx)
    {
        // Without a RequestConvert the read is sent with an empty payload.
        if (this.RequestConvert == null)
            return PacketData.Empty;

        var input = ctx.GetMandatory(RequestConvert.InputName, this.RequestConvert.SrcJson);
        var bytes = RequestConvert.Convert.Serialize(input);

        return ToPacketData(bytes);
    }
}
