using System.Runtime.CompilerServices;

namespace galneTra.Platform.Standard.Constructs.Async;

/// <summary>
/// Runs its factory once, on the first await, and hands every awaiter the same task.
/// </summary>
public sealed class AsyncLazy<T>(Func<Task<T>> factory) : Lazy<Task<T>>(factory)
{
    public TaskAwaiter<T> GetAwaiter() => Value.GetAwaiter();
}
