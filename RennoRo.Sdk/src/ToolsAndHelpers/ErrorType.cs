using System;

namespace RennoRo.Sdk.ToolsAndHelpers;

/// <summary>
/// Makes it possible to distinguish between different kinds of possible issues that can occur in connection with
/// a DeviceManager initialization.
/// </summary>
[Obsolete(
    "This type will be removed in future version of SDK. Please migrate error handling to utilize exception types.",
    false)]
public enum ErrorType
{
    /// <summary>
    /// Each member names the exception that replaces it. The false argument keeps use a compiler
    /// warning, not an error.
    /// </summary>
    [Obsolete(
        "This type will be removed in future version of SDK. Please consider using SdkUsageException.",
        false)]
    SdkUsageError,

    [Obsolete(
        "This type will be removed in future version of SDK. Please consider using FeatureNotSupportedException.",
        false)]
    FeatureNotSupported,

    [Obsolete(
        "This type will be removed in future version of SDK. Please consider using DeviceException.",
        false)]
    DeviceError,

    [Obsolete(
        "This type will be removed in future version of SDK. Please consider using UnexpectedException.",
        false)]
    UnexpectedError,

    /// <summary>
    /// Values are implicit, 0 to 4, so inserting a member shifts every value after it.
    /// </summary>
    [Obsolete("This type will be removed in future version of SDK. Please consider using InitException.",
        false)]
    InitError
}
