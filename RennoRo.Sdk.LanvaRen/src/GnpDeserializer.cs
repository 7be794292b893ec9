/*
 * Shared deserializers that read packet data as UTF-8 text, either returning the string or parsing
 * it with Version.Parse, which throws on malformed text.
 */
using RennoRo.Sdk.LanvaRen.DataTypes;
using System;

namespace RennoRo.Sdk.LanvaRen;

public static class GnpDeserializer
{
	public static readonly IGnpDeserializer<string> StringDeserializer = FuncDeserializer.Create(d => Utf8String.From(d).Value);
	public static readonly IGnpDeserializer<Version> VersionDeserializer = FuncDeserializer.Create(d => Version.Parse(Utf8String.From(d).Value));
}
