/*
 * Logging severity levels, in ascending order from None up to Alert. Each value's number follows
 * its declared position, so comparisons between values follow this order.
 */
namespace galneTra.Platform.WPF.Shared.Logging;

/// <summary>
/// Defines logging severity levels.
/// </summary>
public enum LogLevel
{
    /// <summary>
    /// Logging is disabled.
    /// </summary>
    None,
    
    /// <summary>
    /// Logs that contain the most detailed messages, including input/output parameters and exception stack traces. May contain sensitive application data.
    /// </summary>
    Trace,
    
    /// <summary>
    /// Logs that are used for interactive investigation during development and processing flow.
    /// </summary>
    Debug,
    
    /// <summary>
    /// Logs that track the general flow of the application. These logs should have long-term value.
    /// </summary>
    Info,
    
    /// <summary>
    /// Logs that highlight an abnormal or unexpected event in the application flow, but do not otherwise cause the application execution to stop.
    /// </summary>
    Warning,
    
    /// <summary>
    /// Logs that highlight when the current flow of execution is stopped due to a failure.
    /// </summary>
    Error,
    
    /// <summary>
    /// Logs that describe an unrecoverable application or system crash, or a catastrophic failure that requires immediate attention.
    /// </summary>
    Fatal,

    /// <summary>
    /// Failure takes the number after Fatal and before Alert. Adding a member above it would shift
    /// the numbers of Failure and every member after it.
    /// </summary>
    Failure,

    /// <summary>
    /// Alert.
    /// </summary>
    Alert
}
