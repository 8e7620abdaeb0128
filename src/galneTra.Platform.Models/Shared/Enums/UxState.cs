/*
 * States a screen can show; Busy is 0, the unset value.
 */
namespace galneTra.Platform.Models.Shared.Enums
{
    public enum UxState
    {
        Busy,
        Empty,
        Error,
        Waiting,
        TimedOut,
        Unauthorized,
        NoConnection,
        Ok
    }
}
