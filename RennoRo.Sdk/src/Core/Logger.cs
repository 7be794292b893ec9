using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.Core
{
	/// <summary>
	/// Keeps the session's log: a subscriber to Events first gets every event logged so far. Debug events are
	/// kept only when debug logging is on.
	/// </summary>
	internal sealed class Logger : ILogger
	{
		private readonly ReplaySubject<LogEvent> events = new();
		private readonly bool debugLogging;

		public Logger(bool debugLogging) => this.debugLogging = debugLogging;

		public IObservable<LogEvent> Events => events.AsObservable();

		public void Write(LogEvent logEvent)
		{
			if (logEvent.Level != LogLevel.Debug || debugLogging)
				events.OnNext(logEvent);
		}

		public void Write(string message, LogLevel level = LogLevel.Info, StackLayer layer = StackLayer.NetLib)
			=> Write(new LogEvent(message, level, layer));

		public void Info(string message) => Write(message);

		public void Error(Exception exception, string message) => Write($"{message} {exception}", LogLevel.Error);

		public void WriteException(Exception exception, StackLayer layer) => Write(exception.ToString(), LogLevel.Error, layer);
	}
}
