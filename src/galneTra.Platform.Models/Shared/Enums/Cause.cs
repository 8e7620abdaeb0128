/*
 * Labels why a log entry was written; Unknown is value 0, the default when no cause is set.
 */
namespace galneTra.Platform.Models.Shared.Enums;

public enum Cause
{
    Unknown,
    OnLog,
    OnCreated,
    OnEdited,
    OnDeleted,
    OnQuery,
    OnLoggedIn,
    OnLoggedOut,
    OnFeature,
    OnInfo,
    Warning,
    Tracing,
    Failure,
    Debugging,
    OnError
}
