/*
 * Turns a synchronous action or an asynchronous callback into a disposable object that runs it on
 * dispose. The object can be awaited directly through GetAwaiter, and it also fires when a given
 * cancellation token is cancelled. Both Dispose and awaiting go through DisposeAsync.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Platform.Standard.Constructs.Types
{
    public class Disposable : IAsyncDisposable, IDisposable
    {
        private readonly Action? _beforeDisposeAction;
        private readonly Func<Task>? _beforeDisposeTask;
        private readonly CancellationTokenRegistration _registration;

        public Disposable(Action? beforeDisposeAction = null, CancellationToken token = default)
        {
            _beforeDisposeAction = beforeDisposeAction;
            // A default token is skipped, which leaves _registration at its default, whose Dispose
            // does nothing.
            if (token != default)
                _registration = token.Register(Dispose);
        }

        public Disposable(Func<Task>? beforeDisposeTask, CancellationToken token = default)
        {
            _beforeDisposeTask = beforeDisposeTask;
            if (token != default)
                _registration = token.Register(Dispose);
        }

        /// <summary>
        /// Each read builds a new instance with no callback.
        /// </summary>
        public static Disposable Empty => new Disposable();

        public ValueTaskAwaiter GetAwaiter() => DisposeAsync().GetAwaiter();

        public static implicit operator Disposable(Action beforeDisposeAction) => new Disposable(beforeDisposeAction);
        public static implicit operator Disposable(Func<Task> beforeDisposeTask) => new Disposable(beforeDisposeTask);

        public async ValueTask DisposeAsync()
        {
            // Unregistered first, so a later cancellation does not run the cleanup again. The
            // synchronous action runs before the task is awaited.
            _registration.Dispose();
            _beforeDisposeAction?.Invoke();
            if (_beforeDisposeTask != null)
                await _beforeDisposeTask();
        }

        /// <summary>
        /// Blocks the calling thread until any asynchronous callback finishes.
        /// </summary>
        public void Dispose() => DisposeAsync().AsTask().GetAwaiter().GetResult();
    }
}
