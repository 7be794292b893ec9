using System;
using RennoRo.Sdk.Logging;

namespace RennoRo.Sdk.Core.Types
{
	/// <summary>The SDK's logger: writes log events and publishes them as <see cref="ILogSource.Events"/>.</summary>
	public interface ILogger : IApiLogger, ILogSource
	{
		void Write(string message, LogLevel level = LogLevel.Info, StackLayer layer = StackLayer.NetLib);
		void Info(string message);
		void Error(Exception exception, string message);
		void WriteException(Exception exception, StackLayer layer);
	}
}
