/*
 * Exposes an IObservable as an IAsyncEnumerable by pushing each notification into an unbounded
 * channel and reading the channel as the enumeration proceeds. Completion or an error from the
 * source ends the channel, and the subscription is disposed when enumeration stops.
 */
namespace galneTra.Platform.Standard.Extensions;

using System.Threading.Channels;

public static class IAsyncEnumerableExtensions
{
	public static IAsyncEnumerable<T> ToAsyncEnumerable<T>(this IObservable<T> source)
	{
		ArgumentNullException.ThrowIfNull(source);

		return SubscribeOnEnumeration(source);
	}

	private static async IAsyncEnumerable<T> SubscribeOnEnumeration<T>(IObservable<T> source)
	{
		var channel = Channel.CreateUnbounded<T>();

		// Subscribing here starts delivery when enumeration begins, on the first read; items are
		// buffered until consumed.
		var subscription = source.Subscribe(new Observer<T>(channel.Writer));

		await foreach (var item in ToAsyncEnumerableCore(channel.Reader, subscription))
		{
			yield return item;
		}
	}

	internal static async IAsyncEnumerable<T> ToAsyncEnumerableCore<T>(ChannelReader<T> reader, IDisposable subscription)
	{
		try
		{
			// An error passed to OnError completes the channel with that exception, which
			// ReadAllAsync then throws to the consumer.
			await foreach (var item in reader.ReadAllAsync())
			{
				yield return item;
			}
		}
		finally
		{
			// Runs when the reader completes, fails, or the consumer stops early and disposes the
			// enumerator. This ends the subscription.
			subscription.Dispose();
		}
	}

	private class Observer<T>(ChannelWriter<T> writer) : IObserver<T>
	{
		private readonly ChannelWriter<T> _writer = writer;

		public void OnCompleted() => _writer.TryComplete();

		public void OnError(Exception error) => _writer.TryComplete(error);

		/// <summary>
		/// An unbounded channel accepts every write until it is completed. Items that arrive after
		/// completion are dropped.
		/// </summary>
		public void OnNext(T value) => _writer.TryWrite(value);
	}
}
