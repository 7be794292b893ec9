using System;
using RennoRo.Sdk.ToolsAndHelpers;

namespace RennoRo.Sdk.Core
{
	/// <summary>The SDK was used in a way it does not allow.</summary>
	[Serializable]
	public class SdkUsageException : FenlarioException
	{
		public SdkUsageException(string message) : base(message, null!, ErrorType.SdkUsageError)
		{
		}
	}

	/// <summary>A state the SDK does not expect.</summary>
	[Serializable]
	public class UnexpectedException : FenlarioException
	{
		public UnexpectedException(string message) : base(message, null!, ErrorType.UnexpectedError)
		{
		}
	}

	/// <summary>The SDK could not be initialized, e.g. the device connector could not be found or started.</summary>
	[Serializable]
	public class InitException : FenlarioException
	{
		public InitException(string message) : this(message, null)
		{
		}

		public InitException(string message, Exception? innerException) : base(message, innerException!, ErrorType.InitError)
		{
		}
	}

	/// <summary>The device does not support the requested feature.</summary>
	[Serializable]
	public class FeatureNotSupportedException : FenlarioException
	{
		public FeatureNotSupportedException(string message) : base(message, null!, ErrorType.FeatureNotSupported)
		{
		}
	}
}
