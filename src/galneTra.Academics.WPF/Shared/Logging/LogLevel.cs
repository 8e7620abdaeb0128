/*
 * Logging levels in declared order; None takes the default value zero.
 */
namespace galneTra.Academics.WPF.Shared.Logging
{
    public enum LogLevel
    {
        None,
        Trace,
        Debug,
        Info,
        Warning,
        Error,
        Fatal,
        Failure,
        Alert
    }
}
