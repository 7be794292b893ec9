/*
 * Base exception for this library; its message constructor is internal, so only this assembly can
 * create one with a message.
 */
namespace RennoRo.Sdk.LanvaRen;

using System;
using System.Runtime.Serialization;

[Serializable]
public class LanvaRenException : Exception
{
	internal LanvaRenException(string message)
			: base(message)
	{ }

	protected LanvaRenException(SerializationInfo info, StreamingContext context)
			: base(info, context)
	{ }
}
