/*
 * Defines two device-related exception types, and both pass ErrorType.DeviceError to their base
 * exception. Each public constructor chains to the fullest one, so every path sets that error
 * type. The protected constructors support serialization of these Serializable types.
 */
using System;
using System.Runtime.Serialization;
using RennoRo.Sdk.ToolsAndHelpers;

namespace RennoRo.Sdk.Core;

[Serializable]
public class DeviceDisconnectedException : FenlarioException
{

    /// <summary>
    /// Uses a fixed disconnected message and no inner exception.
    /// </summary>
    public DeviceDisconnectedException()
        : this("The device has been disconnected.")
    {
    }

    public DeviceDisconnectedException(string message)
        : this(message, null)
    {
    }

    public DeviceDisconnectedException(string message, Exception? innerException)
        : base(message, innerException, ToolsAndHelpers.ErrorType.DeviceError)
    {
    }

    protected DeviceDisconnectedException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

[Serializable]
public class DeviceException : FenlarioException
{
    /// <summary>
    /// Chains with a null message and no inner exception.
    /// </summary>
    public DeviceException()
        : this(null)
    {
    }

    public DeviceException(string? message) : this(message, null)
    {
    }

    public DeviceException(string? message, Exception? innerException) : base(message, innerException, ToolsAndHelpers.ErrorType.DeviceError)
    {
    }

    protected DeviceException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
