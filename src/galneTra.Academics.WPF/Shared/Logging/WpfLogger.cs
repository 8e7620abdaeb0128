/*
 * Sends desktop logs, metrics, traces, events and exceptions to Azure Monitor through
 * OpenTelemetry, and offers them to the rest of the app as static extension methods. SetKey stores
 * the connection string and builds one shared TelemetryContext through a thread-safe Lazy. Every
 * public Track, Info, Log and Flush call first goes through TryGetTelemetry, so each one does
 * nothing until a key is set, after Shutdown, or when setup failed. Machine details are gathered
 * later on a thread-pool thread and attached as global properties.
 */
using Azure.Monitor.OpenTelemetry.Exporter;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Win32;
using galneTra.Platform.Telemetry;
using Microsoft.Extensions.Logging;
using OpenTelemetry;
using OpenTelemetry.Logs;
using OpenTelemetry.Metrics;
using OpenTelemetry.Resources;
using OpenTelemetry.Trace;
using System.Management;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;

namespace galneTra.Academics.WPF.Shared.Logging;

/// <summary>
/// Static entry point for telemetry. Callers must call SetKey before any data is sent and Shutdown
/// at exit. Any call made before SetKey is dropped, not buffered.
/// </summary>
public static class WpfLogger
{
    /// <summary>
    /// Holds every provider built during setup so that Flush and Shutdown can reach them later.
    /// Keeping the references here also stops them from being collected while the app runs.
    /// </summary>
    private sealed class TelemetryContext
    {
        public ILoggerFactory LoggerFactory { get; init; }
        public ILogger<OpenTelemetryTelemetry> Logger { get; init; }
        public MeterProvider MeterProvider { get; init; }
        public TracerProvider TracerProvider { get; init; }
        public OpenTelemetryTelemetry Telemetry { get; init; }
    }

    private const string _firstRunKey = "FirstRun";
    private const string _applicationName = "galneTra.Desktop";
    private const string _meterName = "galneTra.Desktop";
    private const string _activitySourceName = "galneTra.Desktop";
    private const string _telemetrySourceName = "galneTra.Platform.Telemetry";
    /// <summary>
    /// ExecutionAndPublication runs InitializeTelemetryContext at most once, even when several
    /// threads race. Whatever it returns is cached, null included, so a failed setup is never
    /// retried.
    /// </summary>
    private static readonly Lazy<TelemetryContext> _telemetryContext = new(InitializeTelemetryContext, LazyThreadSafetyMode.ExecutionAndPublication);

    /// <summary>
    /// Volatile because this flag is read by caller threads and by the thread-pool work item
    /// started during setup, and set by Shutdown.
    /// </summary>
    private static volatile bool _isDisposed = false;
    private static string? _connectionString = null;

    /// <summary>
    /// Checks the flag and the key before touching the Lazy. This way no call can start setup while
    /// the connection string is still empty, which would cache a null context for good. Returns
    /// false when disposed, when no key is set, or when setup returned null.
    /// </summary>
    private static bool TryGetTelemetry(out OpenTelemetryTelemetry? telemetry)
    {
        if (_isDisposed || string.IsNullOrEmpty(_connectionString))
        {
            telemetry = null;
            return false;
        }

        telemetry = _telemetryContext.Value?.Telemetry;
        return telemetry is not null;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void SetKey(string connectionString)
    {
        // Empty keys are ignored, which leaves telemetry off.
        if (_isDisposed || string.IsNullOrEmpty(connectionString)) return;

        _connectionString = connectionString;
        // Forces setup now rather than on the first tracked call. Because the context is built
        // only once, calling SetKey again later stores the new string but does not rebuild the
        // exporters.
        _ = _telemetryContext.Value;
    }

    private static TelemetryContext? InitializeTelemetryContext()
    {
        // Returning null here is permanent, since the Lazy caches it.
        if (_isDisposed || string.IsNullOrEmpty(_connectionString)) return null;

        try
        {
            var entryAssembly = Assembly.GetEntryAssembly();
            // When there is no entry assembly, the fixed application name is used as the service
            // name instead.
            string serviceName = entryAssembly?.GetName().Name ?? _applicationName;
            string serviceVersion = AssemblyHelper.Version.ToString();

            // One resource is shared by the log, metric and trace pipelines, so all three carry
            // the same service name, version and machine-name instance id.
            var resourceBuilder = ResourceBuilder.CreateDefault()
                .AddService(serviceName: serviceName, serviceNamespace: serviceName, serviceVersion: serviceVersion, autoGenerateServiceInstanceId: true, serviceInstanceId: Environment.MachineName);

            var loggerFactory = LoggerFactory.Create(builder =>
            {
                builder.AddOpenTelemetry(options =>
                {
                    options.SetResourceBuilder(resourceBuilder);
                    // Includes the rendered message text and logging scopes with each exported log
                    // record.
                    options.IncludeFormattedMessage = true;
                    options.IncludeScopes = true;
                    options.AddAzureMonitorLogExporter(e =>
                    {
                        e.EnableLiveMetrics = false;
                        e.EnableTraceBasedLogsSampler = false;
                        e.ConnectionString = _connectionString;
                    });
                });
            });

            var logger = loggerFactory.CreateLogger<OpenTelemetryTelemetry>();

            // Listens to this app's meter and to the platform telemetry meter, so metrics from
            // both are exported.
            var meterProvider = Sdk.CreateMeterProviderBuilder()
                .SetResourceBuilder(resourceBuilder)
                .AddMeter(_meterName)
                .AddMeter(_telemetrySourceName)
                .AddAzureMonitorMetricExporter(e =>
                {
                    e.EnableLiveMetrics = false;
                    e.EnableTraceBasedLogsSampler = false;
                    e.ConnectionString = _connectionString;
                })
                .Build();

            // Subscribes to both activity source names, mirroring the meter setup above.
            var tracerProvider = Sdk.CreateTracerProviderBuilder()
                .SetResourceBuilder(resourceBuilder)
                .AddSource(_activitySourceName)
                .AddSource(_telemetrySourceName)
                .AddAzureMonitorTraceExporter(e =>
                {
                    e.EnableLiveMetrics = false;
                    e.EnableTraceBasedLogsSampler = false;
                    e.ConnectionString = _connectionString;
                })
                .Build();

            var businessSetting = new WpfBusinessSettingWrapper();
            var telemetry = new OpenTelemetryTelemetry(
                businessSetting,
                logger);

            // Collecting registry and WMI data can be slow, so it is queued off the calling
            // thread. Global properties therefore appear only on items sent after this work
            // finishes.
            ThreadPool.QueueUserWorkItem(_ => InitializeTelemetryProperties(telemetry));

            return new TelemetryContext
            {
                LoggerFactory = loggerFactory,
                Logger = logger,
                MeterProvider = meterProvider,
                TracerProvider = tracerProvider,
                Telemetry = telemetry
            };
        }
        catch (Exception)
        {
            // Any failure while building a provider yields a null context. Every later call then
            // becomes a no-op.
            return null;
        }
    }

    /// <summary>
    /// Supplies the setting that OpenTelemetryTelemetry requires, with the product fixed to the
    /// application name.
    /// </summary>
    private sealed class WpfBusinessSettingWrapper : ISetting<BusinessSetting>
    {
        public BusinessSetting Value { get; } = new BusinessSetting
        {
            Product = _applicationName
        };
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void SetIdentity(string? id, params (string name, string value)[] properties)
    {
        if (!TryGetTelemetry(out var telemetry)) return;

        telemetry!.SetIdentity(id, properties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void TrackEvent<T>(this T @object, string eventName, params (string name, string value)[] properties)
    {
        // The event's value is the simple name of the caller's type. For example, calling it on a
        // LoginView sends the value "LoginView".
        EnqueueEvent(eventName, typeof(T).Name, properties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void TrackMetric<T>(this T @object, string metricName, double value, params (string name, string value)[] properties)
    {
        // Falls back to the caller's type name when no metric name is given.
        EnqueueMetric(metricName ?? typeof(T).Name, value, properties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void TrackPageView<T>(this T @object, string? pageName = null, params (string name, string value)[] properties) where T : UIElement
    {
        // Without a page name, the simple type name is used. The UIElement constraint limits this
        // method to visual elements.
        EnqueuePageView(pageName ?? typeof(T).Name, properties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void TrackClick<T>(this T view, [CallerMemberName] string? name = null, params (string name, string value)[] properties) where T : UIElement
    {
        // CallerMemberName fills in the name of the calling method, such as a click handler, so
        // each click is reported as a type name plus a method name.
        EnqueueClick(typeof(T).Name, name);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Log(this Exception exception, params (string name, string value)[] properties)
    {
        // Both Log and Fatal pass the exception and its properties to the same exception path.
        EnqueueException(exception, properties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Fatal(this Exception exception, params (string name, string value)[] properties)
    {
        EnqueueException(exception, properties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void TrackSucess(this string operation, string? message = null)
    {
        // Sends a "Success" event whose value is the operation. For example, "Save".TrackSucess()
        // produces Event("Success", "Save", [("message", "")]).
        EnqueueSuccess(operation, message);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void TrackSucess<T>(this T @object, string? operation, params (string name, string value)[] properties)
    {
        // In this overload the caller's type name fills the message slot, so the properties end
        // with ("message", typeName).
        EnqueueSuccess(operation, typeof(T).Name, properties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void TrackFailure(this string operation, string? message = null)
    {
        EnqueueFailure(operation, message);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void TrackFailure<T>(this T @object, string? operation, params (string name, string value)[] properties)
    {
        EnqueueFailure(operation, typeof(T).Name, properties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void TrackAppStart()
    {
        // App start and close are counted as metrics with the value 1 rather than as events.
        EnqueueMetric("AppStart", 1);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void TrackAppClose()
    {
        EnqueueMetric("AppClose", 1);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Info<T>(this T type, string message, params (string name, string value)[] properties)
    {
        // Logs at Information level, using the full type name (namespace included) as the source.
        EnqueueTrace(message, Microsoft.Extensions.Logging.LogLevel.Information, typeof(T).FullName!, properties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Push() => Flush();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Flush()
    {
        if (!TryGetTelemetry(out var telemetry)) return;

        // The telemetry object is flushed outside the try block, so its exceptions reach the
        // caller. Errors from the provider flushes below are swallowed.
        telemetry!.Flush(CancellationToken.None);

        try
        {
            // Meters and traces are batched separately, so they also need an explicit flush to be
            // sent before the app exits.
            _telemetryContext.Value?.MeterProvider?.ForceFlush();
            _telemetryContext.Value?.TracerProvider?.ForceFlush();
        }
        catch (Exception) { }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static void EnqueueEvent(string name, string value, params (string name, string value)[] properties)
    {
        if (!TryGetTelemetry(out var telemetry)) return;

        telemetry!.Event(name, value, properties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static void EnqueueMetric(string name, double value, params (string name, string value)[] properties)
    {
        if (!TryGetTelemetry(out var telemetry)) return;

        telemetry!.Metric(name, value, properties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static void EnqueuePageView(string name, params (string name, string value)[] properties)
    {
        if (!TryGetTelemetry(out var telemetry)) return;

        telemetry!.PageView(name, properties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static void EnqueueClick(string pageName, string methodName)
    {
        if (!TryGetTelemetry(out var telemetry)) return;

        telemetry!.Click(pageName, methodName);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static void EnqueueException(Exception exception, params (string name, string value)[] properties)
    {
        if (!TryGetTelemetry(out var telemetry)) return;

        telemetry!.Exception(exception, properties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static void EnqueueTrace(string message, Microsoft.Extensions.Logging.LogLevel level, string source, params (string name, string value)[] properties)
    {
        if (!TryGetTelemetry(out var telemetry)) return;

        telemetry!.Trace(message, level, source, properties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static void EnqueueSuccess(string operation, string? message, params (string name, string value)[] properties)
    {
        // The properties are null only when a caller passes null explicitly; an omitted params
        // list arrives as an empty array. In both cases the message pair goes last, and a null
        // message becomes an empty string.
        EnqueueEvent("Success", operation, properties is null
            ? [("message", message ?? "")]
            : [.. properties, ("message", message ?? "")]);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static void EnqueueFailure(string operation, string? message, params (string name, string value)[] properties)
    {
        // Same shape as EnqueueSuccess, with the event name "Failure".
        EnqueueEvent("Failure", operation, properties is null
            ? [("message", message ?? "")]
            : [.. properties, ("message", message ?? "")]);
    }

    private static void InitializeTelemetryProperties(OpenTelemetryTelemetry telemetry)
    {
        // Shutdown may have run before this queued work starts, in which case nothing is gathered.
        if (telemetry is null || _isDisposed) return;

        try
        {
            // The first-run date is written to the registry only once. Every later launch reads it
            // back, so it keeps the date of the first launch. The format is
            // day-month-two-digit-year in UTC.
            string? firstRun = WindowsRegistry.Read(_firstRunKey, null);
            if (firstRun is null)
            {
                firstRun = DateTimeOffset.UtcNow.Date.ToString("dd-MM-yy");
                WindowsRegistry.Write(_firstRunKey, firstRun);
            }
            telemetry.SetGlobalProperty(_firstRunKey, firstRun);

            telemetry.SetGlobalProperty("ServerEndpoint.Name", WindowsRegistry.Read("ServerEndpoint.Name", (object?)null) ?? "");
            telemetry.SetGlobalProperty("IsUwp", FilesHelper.IsUwp().ToString());

            // Each WMI query has its own try block, so a failure reading the system model does not
            // stop the processor lookup.
            try
            {
                using var searcher = new ManagementClass("Win32_ComputerSystem");
                using var items = searcher.GetInstances();
                foreach (var item in items)
                {
                    telemetry.SetGlobalProperty("Model", item["Model"]?.ToString() ?? "");
                    double bytes = Convert.ToDouble(item["TotalPhysicalMemory"]);
                    // Converts bytes to whole gigabytes. For example, 8,455,716,864 bytes is 8064
                    // MiB, which is 7.875, rounded to 8 GB. 17,179,869,184 bytes gives exactly 16
                    // GB.
                    telemetry.SetGlobalProperty("Ram", $"{Math.Round(bytes / (1024 * 1024) / 1024.0, 0)} GB");
                    // Only the first WMI instance is used.
                    break;
                }
            }
            catch { }

            try
            {
                using var searcher = new ManagementClass("win32_processor");
                using var items = searcher.GetInstances();
                foreach (var item in items)
                {
                    string cpu = ((string)item["Name"] ?? "")
                        .Replace("(TM)", "™").Replace("(tm)", "™")
                        .Replace("(R)", "®").Replace("(r)", "®")
                        .Replace("(C)", "©").Replace("(c)", "©")
                        .Replace("    ", " ").Replace("  ", " ");
                    telemetry.SetGlobalProperty("Processor", $"{cpu}, {item["Caption"]}, {item["SocketDesignation"]}");
                    break;
                }
            }
            catch { }
        }
        catch (Exception) { }
    }

    public static void Shutdown()
    {
        if (_isDisposed) return;
        // The flag is set first so that concurrent and later calls return early in
        // TryGetTelemetry.
        _isDisposed = true;

        // Checking IsValueCreated avoids running setup just to dispose it. The logger factory,
        // which created the logger that the telemetry writes through, is disposed last.
        if (_telemetryContext.IsValueCreated && _telemetryContext.Value is not null)
        {
            var ctx = _telemetryContext.Value;
            ctx.Telemetry?.Dispose();
            ctx.MeterProvider?.Dispose();
            ctx.TracerProvider?.Dispose();
            ctx.LoggerFactory?.Dispose();
        }
    }
}
