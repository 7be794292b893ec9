/*
 * Continuations that turn an awaited PacketData result into a typed value, either through an
 * IGnpDeserializer or through a plain function over the bytes wrapped in a FuncDeserializer.
 */
namespace RennoRo.Sdk.LanvaRen;

using System;
using System.Threading.Tasks;
using DataTypes;

public static class GnpDeserializerExtensions
{	
	public static async Task<T> Deserialize<T>(this Task<PacketData> task, IGnpDeserializer<T> deserializer)
	{
		PacketData data = await task;
		return deserializer.Deserialize(data);
	}

	public static Task<T> Deserialize<T>(this Task<PacketData> task, Func<byte[], T> deserialize)
	{
		return task.Deserialize(new FuncDeserializer<T>(deserialize));
	}

	public static async Task<T> DeserializeOr<T>(
		this Task<PacketData> task, 
		IGnpDeserializer<T> deserializer, 
		Func<T> defaultValue)
	{
		// Only a NACK of UnknownSubCmd falls back to defaultValue, which is called only then;
		// other NACKs, timeouts and deserializer errors still propagate to the caller.
		try
		{
			PacketData data = await task;
			return deserializer.Deserialize(data);
		}
		catch (NackException nack) when (nack.Nack == NackSubcommand.UnknownSubCmd)
		{
			return defaultValue();
		}
	}

	public static Task<T> DeserializeOr<T>(
			this Task<PacketData> task, 
			Func<byte[], T> deserialize, 
			Func<T> defaultValue)
	{
		return task.DeserializeOr(new FuncDeserializer<T>(deserialize), defaultValue);
	}
}
