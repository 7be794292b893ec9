/*
 * Base for GNP operations. It holds the subcommand, optional address, byte converter and source
 * JSON from the compiled definition. It gives subclasses shared helpers for writing results into a
 * Context, picking a channel and wrapping bytes as packet data.
 */
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.GNP;
using RennoRo.Sdk.LanvaRen;
using RennoRo.Sdk.LanvaRen.DataTypes;
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties.Gnp;

abstract class GnpOperation : IOperation
{
    protected GnpOperation(Subcommand subcommand, Address address, IByteConverter convert,
                           JsonNode srcJson)
    {
        this.Subcommand = subcommand;
        Convert = convert;
        this.SrcJson = srcJson;

        // Looks the address up by its byte value.
        this.GnpAddress = address != null
                            ? Address.Get((byte)address)
                            : null;


    }

    /// <summary>
    /// Returns a callback that stores the value in the given context and returns that same context,
    /// so a stream can map values to the updated context.
    /// </summary>
    protected static Func<JsonNode, Context> UpdateContext(Context ctx, string varName) =>
        value =>
        {
            ctx[varName] = value;
            return ctx;
        };

    public Subcommand Subcommand { get; }
    protected Address GnpAddress { get; }

    public byte CommandId => (byte)Subcommand.Command.Id;
    public byte SubcommandId => (byte)Subcommand.Id;
    /// <summary>
    /// Retry on NACK is tied to an explicit address; without one the channel is used as is.
    /// </summary>
    public bool ShouldRetryOnNack => GnpAddress != null;


    protected IByteConverter Convert { get; }
    protected JsonNode SrcJson { get; }

    public abstract IObservable<Context> Perform(Context ctx, IDevice device);

    public virtual IEnumerable<IOperation> Flatten()
    {
        yield return this;
    }

    protected IDefaultGnpChannel GetDefaultGnpChannel(IDevice device)
    {
        var channel = device.GetDefaultGnpChannel();
        return !ShouldRetryOnNack
              ? channel
              : new DefaultGnpChannel(channel.WithRetry(PropertyRetryStrategy.Default), channel.Address);
    }

    /// <summary>
    /// A null serialisation result is sent as an empty payload.
    /// </summary>
    protected static PacketData ToPacketData(byte[] data) =>
            data is null ? PacketData.Empty : new Raw(data);
}
