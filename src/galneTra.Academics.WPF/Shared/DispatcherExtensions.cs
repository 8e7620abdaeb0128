using System;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

namespace galneTra.Academics.WPF.Shared;

// Extension method that returns a custom awaitable
public static class DispatcherExtensions
{
    /// <summary>
    /// After await dispatcher.OnUI(), the rest of the method runs on that dispatcher's thread. The
    /// continuation is queued with InvokeAsync at normal priority.
    /// </summary>
    public static SwitchToUiAwaitable OnUI(this Dispatcher dispatcher) => new SwitchToUiAwaitable(dispatcher);

    // Custom awaitable type
    public struct SwitchToUiAwaitable : INotifyCompletion
    {
        private readonly Dispatcher _dispatcher;

        public 
            SwitchToUiAwaitable(Dispatcher dispatcher) => _dispatcher = dispatcher;

        // Needed for await to use this type
        public SwitchToUiAwaitable GetAwaiter() => this;

        // Called after await resumes (no return value needed)
        public void GetResult() { }

        /// <summary>
        /// When already on the dispatcher's thread, the await continues synchronously and nothing
        /// is queued.
        /// </summary>
        public bool IsCompleted => _dispatcher.CheckAccess(); // true if already on UI thread

        // Called when the awaited task completes (our scheduling logic)
        public void OnCompleted(Action continuation) => _dispatcher.InvokeAsync(continuation);
    }
}
