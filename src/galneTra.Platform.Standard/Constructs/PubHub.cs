/*
 * Delivers published values to callbacks grouped by named channel. Each channel's callbacks run in
 * parallel, and Publish returns only after they all finish. Subscribing returns a token whose
 * disposal removes that callback. Disposing the hub clears every channel, after which Publish,
 * named Subscribe and Unsubscribe throw ObjectDisposedException.
 */

using Newtonsoft.Json;

using Polly;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace galneTra.Platform.Standard.Constructs
{
    public class PubHub<T> : IAsyncDisposable
    {
        public void Publish(T entry, string channel = null)
        {
            if (_subscriptions == null)
            {
                throw new ObjectDisposedException(nameof(PubHub<T>));
            }

            // With no channel, the value goes to every channel in turn, so a callback registered
            // on two channels runs twice.
            if (channel == null)
            {
                foreach (var (_, subscribers) in _subscriptions)
                {
                    List<Action<T>> snapshot;
                    lock (subscribers)
                    {
                        snapshot = new List<Action<T>>(subscribers);
                    }

                    Parallel.ForEach(snapshot, (subscriber) =>
                    {
                        subscriber?.Invoke(entry);
                    });
                }

                return;
            }

            // A channel with no subscribers is ignored silently.
            if (_subscriptions.TryGetValue(channel, out var targets))
            {
                List<Action<T>> snapshot;
                lock (targets)
                {
                    snapshot = new List<Action<T>>(targets);
                }

                Parallel.ForEach(snapshot, (subscriber) =>
                {
                    subscriber?.Invoke(entry);
                });
            }
        }

        public PubHubToken Subscribe(string channel, Action<T> action)
        {
            if (_subscriptions == null)
            {
                throw new ObjectDisposedException(nameof(PubHub<T>));
            }

            // Each channel keeps a set, so subscribing the same delegate twice on one channel
            // stores it once, and disposing either token removes it.
            var subscribers = _subscriptions.GetOrAdd(channel, _ => new HashSet<Action<T>>());
            lock (subscribers)
            {
                subscribers.Add(action);
            }

            return new PubHubToken(this, channel, action);
        }

        private readonly string _defaultChannel = "default";

        /// <summary>
        /// Same as the named overload, but on the channel "default". A publish to "default", or to
        /// no channel at all, reaches these callbacks.
        /// </summary>
        public PubHubToken Subscribe(Action<T> action)
        {
            var subscribers = _subscriptions.GetOrAdd(_defaultChannel, _ => new HashSet<Action<T>>());
            lock (subscribers)
            {
                subscribers.Add(action);
            }

            return new PubHubToken(this, _defaultChannel, action);
        }

        private void Unsubscribe(string channel, Action<T> action)
        {
            if (_subscriptions == null)
            {
                throw new ObjectDisposedException(nameof(PubHub<T>));
            }

            if (_subscriptions.TryGetValue(channel, out var subscribers))
            {
                // The channel stays in the dictionary after its last callback is removed, holding
                // an empty set.
                lock (subscribers)
                {
                    subscribers.Remove(action);
                }
            }
        }

        private ConcurrentDictionary<string, HashSet<Action<T>>> _subscriptions = new();

        public ValueTask DisposeAsync()
        {
            _subscriptions?.Clear();
            _subscriptions = null;

            return ValueTask.CompletedTask;
        }

        public class PubHubToken : IAsyncDisposable
        {
            protected internal PubHubToken(PubHub<T> pubHub, string channel, Action<T> action)
            {
                _pubHub = pubHub;
                _channel = channel;
                _action = action;
            }

            private Action<T> _action;
            private string _channel;
            private PubHub<T> _pubHub;

            public void Unsubscribe()
            {
                DisposeAsync().AsTask()
                    .GetAwaiter()
                    .GetResult();
            }

            /// <summary>
            /// Clearing the fields makes a second dispose do nothing; Unsubscribe blocks on this
            /// synchronously.
            /// </summary>
            public ValueTask DisposeAsync()
            {
                _pubHub?.Unsubscribe(_channel, _action);

                _pubHub = null;
                _action = null;
                _channel = null;

                return ValueTask.CompletedTask;
            }
        }
    }
}
