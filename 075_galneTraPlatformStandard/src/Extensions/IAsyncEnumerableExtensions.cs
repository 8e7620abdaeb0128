namespace galneTra.Platform.Standard.Extensions;

using System.Threading.Channels;

public static class IAsyncEnumerableExtensions
{
	public static IAsyncEnumerable<T> ToAsyncEnumerable<T>(this IObservable<T> source)
	{
		ArgumentNullException.ThrowIfNull(source);

		// Unbounded so OnNext never blocks or drops items; a slow consumer lets the buffer grow
		// without limit.
		var channel = Channel.CreateUnbounded<T>();

		// Subscribing here starts delivery immediately, before enumeration begins; items are
		// buffered meanwhile.
		var subscription = source.Subscribe(new Observer<T>(channel.Writer));

		return ToAsyncEnumerableCore(channel.Reader, subscription);
	}

	internal static async IAsyncEnumerable<T> ToAsyncEnumerableCore<T>(ChannelReader<T> reader, IDisposable subscription)
	{
		try
		{
			await foreach (var item in reader.ReadAllAsync())
			{
				yield return item;
			}
		}
		finally
		{
			// Runs when enumeration ends, faults or is abandoned early, so the subscription never
			// outlives the consumer.
			subscription.Dispose();
		}
	}

	private class Observer<T>(ChannelWriter<T> writer) : IObserver<T>
	{
		private readonly ChannelWriter<T> _writer = writer;

		public void OnCompleted() => _writer.TryComplete();

		/// <summary>
		/// Completing with the error makes ReadAllAsync rethrow it to the consumer.
		/// </summary>
		public void OnError(Exception error) => _writer.TryComplete(error);

		public void OnNext(T value) => _writer.TryWrite(value);
	}
}
