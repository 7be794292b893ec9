/*
 * Turns matching unsolicited GNP packets from the device's default channel into context updates.
 * Perform filters channel events by subcommand and optional source address, then converts each
 * payload to JSON. It drops payloads that a known-bad converter recognises or that fail to
 * convert, and writes each result into the given context under the destination name. With
 * firstOnly the stream ends after the first usable payload; otherwise it keeps emitting.
 */
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.GNP;
using RennoRo.Sdk.LanvaRen;
using RennoRo.Sdk.Logging;
using RennoRo.Sdk.Properties.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties.Gnp;

class GnpEvent : GnpOperation
{
    readonly IApiLogger logger;
    readonly bool firstOnly;
    readonly string dst;
    readonly IReadOnlyCollection<IByteConverter> knownBadPayloadConverts;

    public GnpEvent(IApiLogger logger,
                    Subcommand subcommand,
                    Address address,
                    bool firstOnly,
                    IByteConverter convert,
                    string dst,
                    IReadOnlyCollection<IByteConverter> knownBadPayloadConverts,
                    JsonNode srcJson) : base(subcommand, address, convert, srcJson)
    {
        this.logger = logger;
        this.firstOnly = firstOnly;
        this.dst = dst;
        this.knownBadPayloadConverts = knownBadPayloadConverts;
    }
    /// <summary>
    /// A null address accepts packets from any source.
    /// </summary>
    bool Matches(Packet packet) => packet.Subcommand == this.Subcommand && (GnpAddress == null || packet.Source == GnpAddress);
    public override IObservable<Context> Perform(Context ctx, IDevice device)
    {
        // Uses the plain channel, not the retry wrapper from GnpOperation.
        var channel = device.GetDefaultGnpChannel();


        // Every emission is the same Context instance, overwritten with the latest value.
        var res = channel.Events
             .Where(this.Matches)
             .Select(packet => TryDeserialize(packet.Data.GetBytes()))
             .WhereNotNull()
             .Select(UpdateContext(ctx, this.dst));

        if (this.firstOnly)
        {
            return res.FirstAsync();
        }

        return res;
    }

    JsonNode TryDeserialize(byte[] payload)
    {
        if (IsKnownBadPayload(payload))
            return null;

        try
        {
            return Convert.Deserialize(payload);
        }
        catch (Exception ex)
        {
            logger?.Write($"Failed to deserialize event payload for {Subcommand}:{Environment.NewLine}{ex}", LogLevel.Warning, StackLayer.BL);
            return null;
        }
    }

    /// <summary>
    /// A payload counts as known-bad when any of these converters returns non-null for it; with
    /// none configured, nothing is skipped.
    /// </summary>
    bool IsKnownBadPayload(byte[] payload) => this.knownBadPayloadConverts.Any(convert => null != convert.TryDeserialize(payload));
}
