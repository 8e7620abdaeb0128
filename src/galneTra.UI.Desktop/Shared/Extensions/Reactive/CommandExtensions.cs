/*
 * Runs a command each time a trigger fires, written from the command's side (command.InvokeCommand(trigger)).
 */
namespace galneTra.UI.Desktop.Shared.Extensions.Reactive;

public static class CommandExtensions
{
    public static IDisposable InvokeCommand<TParam, TResult>(this ReactiveCommandBase<TParam, TResult> command, IObservable<TParam> trigger)
        => trigger.InvokeCommand(command);
}
