using System;
using System.Reactive;
using System.Reactive.Linq;
using RennoRo.Sdk.Utilities;

namespace RennoRo.Sdk
{
	/// <summary>Rx operators of the SDK. "Hot" ones subscribe to their source at once.</summary>
	internal static class RxHelpers
	{
		/// <summary>One subscription to the source, shared while anyone listens.</summary>
		public static IObservable<T> Share<T>(this IObservable<T> source) => source.Publish().RefCount();

		/// <summary>Subscribes now and passes later values to every subscriber.</summary>
		public static IObservable<T> ShareHot<T>(this IObservable<T> source) => source.Publish().Hot();

		/// <summary>Subscribes now and replays the last <paramref name="bufferSize"/> values (all of them when negative).</summary>
		public static IObservable<T> ShareReplayHot<T>(this IObservable<T> source, int bufferSize = 1)
			=> (bufferSize < 0 ? source.Replay() : source.Replay(bufferSize)).Hot();

		/// <summary>Subscribes now and replays the latest value.</summary>
		public static IObservable<T> StartReplay<T>(this IObservable<T> source) => source.ShareReplayHot();

		public static IObservable<Unit> ToUnit<T>(this IObservable<T> source) => source.Select(_ => Unit.Default);

		public static IObservable<T> WhereNotNull<T>(this IObservable<T?> source) where T : class
			=> source.Where(item => item is not null).Select(item => item!);

		/// <summary>The values before <paramref name="at"/> first emits, and those after; at must replay its value.</summary>
		public static (IObservable<T> before, IObservable<T> after) SplitAt<T, TAt>(this IObservable<T> source, IObservable<TAt> at)
			=> (source.TakeUntil(at), source.SkipUntil(at));
	}
}
