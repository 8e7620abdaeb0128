/*
 * Pairs an async-disposable value with an optional callback; DisposeAsync runs the callback first,
 * then disposes the value unless it is null.
 */
namespace galneTra.Platform.Standard.Constructs.Types;

public class Disposable<T> : IAsyncDisposable where T : IAsyncDisposable
{
    readonly Action? _beforeDispose = default;

    public Disposable(T instance, Action? beforeDispose)
    {
        Value = instance;
        _beforeDispose = beforeDispose;
    }

    public T Value { get; }

    public async ValueTask DisposeAsync()
    {
        _beforeDispose?.Invoke();

        if (Value is not null)
            await Value.DisposeAsync();
    }
}
