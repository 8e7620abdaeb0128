/*
 * In-process publish/subscribe hub that groups actions by channel name, with each channel held as
 * a HashSet that is guarded by locking the set itself. Publish copies a set under that lock and
 * runs the copy with Parallel.ForEach, so the call returns only after every subscriber has run,
 * and handlers may run concurrently. Subscribe returns a PubHubToken whose disposal removes the
 * action again. Once DisposeAsync drops the channel map, Publish, Subscribe and unsubscribes
 * driven by tokens throw ObjectDisposedException.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace galneTra.Platform.Standard.Constructs.Data
{
    public class PubHub<T> : IAsyncDisposable
    {
        #region Events & Delegates

        #endregion

        #region Constructors

        #endregion

        #region Instance Data - Public

        #endregion

        #region Instance Data - Private

        private readonly string _defaultChannel = "default";
        private ConcurrentDictionary<string, HashSet<Action<T>>>? _subscriptions = new();

        #endregion

        #region Methods - Public
        /// <summary>
        /// Executes Subscriber Actions on Separate tasks
        /// </summary>
        /// <exception cref="ObjectDisposedException"></exception>
        public void Publish(T entry, string? channel = null)
        {
            if (_subscriptions == null) throw new ObjectDisposedException("PubHub");

            // A null channel broadcasts to the subscribers of every channel, one channel after
            // another.
            if (channel is null)
            {
                foreach (var (s, hashSet) in _subscriptions)
                    Parallel.ForEach(Snapshot(hashSet), subscriber => { subscriber?.Invoke(entry); });

                return;
            }

            // A named channel that has no subscriptions yet is skipped without error.
            if (_subscriptions.TryGetValue(channel, out var subscribers))
                Parallel.ForEach(Snapshot(subscribers), subscriber => { subscriber?.Invoke(entry); });
        }

        /// <summary>
        ///     Subscribes a new Action
        /// </summary>
        /// <exception cref="ObjectDisposedException"></exception>
        public PubHubToken Subscribe(string channel, Action<T> action)
        {
            if (_subscriptions == null) throw new ObjectDisposedException("PubHub");

            // If the channel is missing, GetOrAdd settles the race between callers creating it at
            // once, so they all add into the single stored set.
            if (_subscriptions.TryGetValue(channel, out var subscribers))
            {
                // Because this is a set, equal delegates are stored once per channel, and one
                // token's unsubscribe removes that action for every subscription that shares it.
                lock (subscribers) subscribers.Add(action);
            }
            else
            {
                var created = _subscriptions.GetOrAdd(channel, _ => new HashSet<Action<T>>());
                lock (created) created.Add(action);
            }

            return new PubHubToken(this, channel, action);
        }

        /// <summary>
        ///     Subscribes using the Default channel
        /// </summary>
        /// <exception cref="ObjectDisposedException"></exception>
        public PubHubToken Subscribe(Action<T> action)
        {
            if (_subscriptions == null) throw new ObjectDisposedException("PubHub");

            // Behaves like Subscribe("default", action).
            if (_subscriptions.TryGetValue(_defaultChannel, out var subscribers))
            {
                lock (subscribers) subscribers.Add(action);
            }
            else
            {
                var created = _subscriptions.GetOrAdd(_defaultChannel, _ => new HashSet<Action<T>>());
                lock (created) created.Add(action);
            }

            return new PubHubToken(this, _defaultChannel, action);
        }

        #endregion

        #region Methods - Private

        private void Unsubscribe(string channel, Action<T> action)
        {
            if (_subscriptions == null) throw new ObjectDisposedException("PubHub");

            // Channels stay in the map even after their last action is removed.
            if (_subscriptions.TryGetValue(channel, out var subscribers)) { lock (subscribers) subscribers.Remove(action); }
        }

        /// <summary>
        /// Copying under the lock lets Publish enumerate while other threads subscribe to or
        /// unsubscribe from the set.
        /// </summary>
        private static Action<T>[] Snapshot(HashSet<Action<T>> set)
        {
            lock (set)
            {
                var copy = new Action<T>[set.Count];
                set.CopyTo(copy);
                return copy;
            }
        }

        public ValueTask DisposeAsync()
        {
            _subscriptions?.Clear();
            _subscriptions = null;
            return ValueTask.CompletedTask;
        }

        #endregion

        #region Disposable

        public class PubHubToken : IAsyncDisposable
        {
            #region Methods - Public

            public void Unsubscribe()
            {
                _ = DisposeAsync();
            }

            #endregion

            #region Disposable

            /// <summary>
            /// Clearing the fields makes a second dispose do nothing, since _pubHub is then null.
            /// </summary>
            public ValueTask DisposeAsync()
            {
                _pubHub?.Unsubscribe(_channel, _action);
                _pubHub = null;
                _action = null;
                _channel = null;
                return ValueTask.CompletedTask;
            }

            #endregion

            #region Instance Data - Private

            private Action<T>? _action;

            private string? _channel;

            private PubHub<T>? _pubHub;

            #endregion

            #region Constructors

            /// <summary>
            /// Being protected internal, tokens can only be created inside this assembly or by
            /// derived types.
            /// </summary>
            protected internal PubHubToken(PubHub<T> pubHub, string? channel, Action<T>? action)
            {
                _pubHub = pubHub;
                _channel = channel;
                _action = action;
            }

            #endregion
        }

        #endregion
    }
}
