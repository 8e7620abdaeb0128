/*
 * Wraps a synchronous or asynchronous callback as a disposable object, so cleanup can be passed
 * around and run by using, await using, a direct await, or cancellation of a token.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Platform.Standard.Constructs
{
    public class Disposable : IAsyncDisposable, IDisposable
    {
        private readonly Action? _beforeDisposeAction;

        private readonly Func<Task>? _beforeDisposeTask;
        private readonly CancellationTokenRegistration _registration;

        public Disposable(Action? beforeDisposeAction = null, CancellationToken token = default)
        {
            _beforeDisposeAction = beforeDisposeAction;
            // A default token can never be cancelled, so registration is skipped; a token that is
            // already cancelled runs Dispose at once.
            if (token != default(CancellationToken))
                _registration = token.Register(Dispose);
        }

        public Disposable(Func<Task>? beforeDisposeTask, CancellationToken token = default)
        {
            _beforeDisposeTask = beforeDisposeTask;
            if (token != default(CancellationToken))
                _registration = token.Register(Dispose);
        }

        public static Disposable Empty => new();

        public ValueTaskAwaiter GetAwaiter() => DisposeAsync().GetAwaiter();

        public static implicit operator Disposable(Action beforeDisposeAction) => new(beforeDisposeAction);

        public static implicit operator Disposable(Func<Task> beforeDisposeTask) => new(beforeDisposeTask);

        /// <summary>
        /// The action runs before the task is awaited, and each call runs them again; the token
        /// registration is dropped first, so a later cancellation does not.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            _registration.Dispose();
            _beforeDisposeAction?.Invoke();
            if (_beforeDisposeTask is not null)
                await _beforeDisposeTask.Invoke();
        }

        public void Dispose() => DisposeAsync().AsTask().GetAwaiter().GetResult();
    }
}
