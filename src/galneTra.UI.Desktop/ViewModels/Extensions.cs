/*
 * Helpers that wrap a task in a ReactiveCommand and attach result handlers in one chained call.
 */
using System.Reactive.Concurrency;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

public static class Extensions
{
    public static ReactiveCommand<Unit, TResult> ToCommand<TResult>(this Task<TResult> task)
    {
        // Each execution awaits the same task instance, so every run returns the one result that
        // task completed with.
        return ReactiveCommand.CreateFromTask(async () =>
        {
            var asd = await task;
            return asd;
        });
    }

    public static ReactiveCommand<Unit, TResult> OnExecute<TResult>(this ReactiveCommand<Unit, TResult> command,
        Action<TResult> onNext, Action<Exception>? onError = null,
        Action? onCompleted = null)
    {
        command.Subscribe(onNext, e => { onError?.Invoke(e); }, onCompleted: () => { onCompleted?.Invoke(); });
        return command;
    }
}
