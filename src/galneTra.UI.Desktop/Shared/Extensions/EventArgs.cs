/*
 * Event arguments that carry one value of the event's type.
 */
namespace galneTra.UI.Desktop.Shared.Extensions;

public class EventArgs<T>(T result) : System.EventArgs
{
    public T Result { get; } = result;
}
