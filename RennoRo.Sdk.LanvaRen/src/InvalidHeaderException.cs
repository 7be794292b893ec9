/*
 * Serializable LanvaRenException subclass carrying only a message; its explicit
 * ISerializable.GetObjectData forwards to the base implementation.
 */
namespace RennoRo.Sdk.LanvaRen;

using System;
using System.Runtime.Serialization;

[Serializable]
public class InvalidHeaderException : LanvaRenException, ISerializable
{
	public InvalidHeaderException(string message)
			: base(message)
	{ }

	protected InvalidHeaderException(SerializationInfo info, StreamingContext context)
			: base(info, context)
	{ }
	void ISerializable.GetObjectData(
			SerializationInfo info,
			StreamingContext context)
			=> GetObjectData(info, context);
}
