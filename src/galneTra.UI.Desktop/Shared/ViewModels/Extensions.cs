/*
 * Adds two helpers: one wraps a task in a parameterless ReactiveCommand, and one attaches result,
 * error and completion handlers to a command.
 */
using System.Reactive;
using System.Reactive.Linq;
using ReactiveUI;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public static class Extensions
{
    /// <summary>
    /// The lambda awaits the same task instance on every run, so executions after the first return
    /// its already-completed result.
    /// </summary>
    public static ReactiveCommand<Unit, TResult> ToCommand<TResult>(this Task<TResult> task) => ReactiveCommand.CreateFromTask(async () => await task);

    public static ReactiveCommand<Unit, TResult> OnExecute<TResult>(this ReactiveCommand<Unit, TResult> command, Action<TResult> onNext, Action<Exception>? onError = null, Action? onCompleted = null)
    {
        command.Subscribe(onNext, e => onError?.Invoke(e), () => onCompleted?.Invoke());
        // ReactiveCommand reports execution failures on ThrownExceptions, so onError is wired
        // there as well as to the result stream.
        command.ThrownExceptions.Subscribe(e => onError?.Invoke(e));
        return command;
    }
}
