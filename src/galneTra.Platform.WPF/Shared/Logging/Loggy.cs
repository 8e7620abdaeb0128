/*
 * Static front end that routes extension-method calls on any value or exception to one lazily
 * created InsightLogger. The full name of the caller's type becomes the path or source of each
 * trace or exception, and the method chosen fixes the level. The Fatal forms ask for an extra
 * flush. The logger, and with it the telemetry setup thread, is only created by the first call
 * that reads Logger.
 */
using Humanizer;

namespace galneTra.Platform.WPF.Shared.Logging;

public static class Loggy
{
    /// <summary>
    /// Lazy in its default thread-safe mode creates exactly one InsightLogger, only on first use,
    /// even when several threads log at once.
    /// </summary>
    private static readonly Lazy<InsightLogger> _lazyLogger =
        new(() => new InsightLogger());

    private static InsightLogger Logger => _lazyLogger.Value;

    public static void SetIdentity(string id, params (string, string)[] proprietes)
    {
        Logger.SetIdentity(id, proprietes);
    }

    public static void SetKey(string instrumentationKey, string userAgent)
    {
        Logger.SetKey(instrumentationKey, userAgent);
    }

    public static void Push()
    {
        Logger.Flush();
    }

    /// <summary>
    /// The save flag flushes a second time on top of the flush that every Track overload already
    /// does.
    /// </summary>
    private static void Log(string path, Exception exception, LogLevel level, bool save = false)
    {
        Logger.Track(exception, path, level);
        if (save) Logger.Flush();
    }

    private static void Log(string path, string message, LogLevel level,
        bool save = false)
    {
        Logger.Track(message, path, level);
        if (save) Logger.Flush();
    }

    private static void Log(Exception exception, LogLevel level, bool save, params (string, string)[]? properties)
    {
        Logger.Track(exception, level, properties);
        if (save) Logger.Flush();
    }

    private static void Log(string message, LogLevel level, bool save, params (string, string)[]? properties)
    {
        // The path is always the name of LogLevel.Info here, while level carries the actual
        // severity.
        Logger.Track(message, LogLevel.Info.ToString(), level, properties);
        if (save) Logger.Flush();
    }

    /// <summary>
    /// Extension for any exception, sent at Error level without the extra flush.
    /// </summary>
    public static void Log(this Exception exception, params (string, string)[]? properties)
    {
        Log(exception, LogLevel.Error, false, properties);
    }

    public static void Log<T>(this T type, string message)
    {
        // typeof(T) is the static type at the call site, so a receiver held in an object variable
        // reports "System.Object" whatever its runtime type.
        Log(typeof(T).FullName, message, LogLevel.Info);
    }

    internal static void Log<T>(this T type, Func<string> message)
    {
        Log(typeof(T).FullName, message(), LogLevel.Info);
    }

    internal static void Log<T>(this T type, Exception exception)
    {
        // Sent with LogLevel.Error, so both the measurement key and the LogLevel property read
        // "Error".
        Log(typeof(T).FullName, exception, LogLevel.Error);
    }

    internal static void Debug<T>(this T type, string message)
    {
        Log(typeof(T).FullName, message, LogLevel.Debug);
    }

    internal static void Debug<T>(this T type, Func<string> message)
    {
        Log(typeof(T).FullName, message(), LogLevel.Debug);
    }

    public static void Info<T>(this T type, string message, params (string, string)[] properties)
    {
        // The caller's pairs are copied and a source pair holding the type's full name is
        // appended, so a caller pair named source or LogLevel makes Track throw.
        var p = properties.ToList();
        p.Add(("source", typeof(T).FullName!));
        Log(message, LogLevel.Info, false, p.ToArray());
    }

    public static void Info<T>(this T type, params string[] properties)
    {
        // Positional strings become numbered properties: Info("a", "b") sends properties0=a,
        // properties1=b and source, with the type's full name as the trace message.
        var p = properties.Select((p, i) => ("properties" + i.ToString(), p)).ToList();
        p.Add(("source", typeof(T).FullName!));
        Log(typeof(T).FullName, LogLevel.Info, false, p.ToArray());
    }


    internal static void Info<T>(this T type, Func<string> message)
    {
        Log(typeof(T).FullName, message(), LogLevel.Info);
    }

    internal static void Warn<T>(this T type, string message, params object[] formatting)
    {
        Log(typeof(T).FullName, formatting is { Length: > 0 } ? string.Format(message, formatting) : message, LogLevel.Warning);
    }

    internal static void Warn<T>(this T type, Func<string> message)
    {
        Log(typeof(T).FullName, message(), LogLevel.Warning);
    }

    internal static void Error<T>(this T type, string message)
    {
        Log(typeof(T).FullName, message, LogLevel.Error);
    }

    internal static void Error<T>(this T type, Func<string> message)
    {
        Log(typeof(T).FullName, message(), LogLevel.Error);
    }

    internal static void Error<T>(this T type, Func<string> message, Exception exception)
    {
        Log(typeof(T).FullName, message(), LogLevel.Error);
        Log(typeof(T).FullName, exception, LogLevel.Error);
    }

    internal static void Error<T>(this T type, Exception exception)
    {
        Log(typeof(T).FullName, exception, LogLevel.Error);
    }

    public static void Fatal(this Exception exception, params (string, string)[]? properties)
    {
        // Fatal exceptions are flushed once inside Track and again because save is true.
        Log(exception, LogLevel.Fatal, true, properties);
    }

    internal static void Fatal<T>(this T type, string message)
    {
        Log(typeof(T).FullName, message, LogLevel.Fatal, true);
    }

    internal static void Fatal<T>(this T type, Exception exception)
    {
        Log(typeof(T).FullName, exception, LogLevel.Fatal, true);
    }

    internal static void Fatal<T>(this T type, Func<string> message)
    {
        Log(typeof(T).FullName, message(), LogLevel.Fatal, true);
    }
}
