/*
 * Sends usage events, metrics, traces and exceptions to Application Insights through one static
 * TelemetryClient shared by every instance. The static constructor starts a background thread that
 * chooses a telemetry channel, gathers machine details through WMI queries, records a first-run
 * stamp in the registry and fills in the client's context and global properties. Items tracked
 * before that thread finishes carry only the context set so far. SetKey and SetIdentity adjust the
 * shared context. The Track overloads build the property and measurement dictionaries for each
 * item and flush right after sending it.
 */
using System.Diagnostics;
using System.Globalization;
using System.Management;
using System.Reflection;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.Extensibility.Implementation;
using Microsoft.ApplicationInsights.WindowsServer.TelemetryChannel;
using galneTra.Platform.Standard.Helpers;
using Humanizer;

namespace galneTra.Platform.WPF.Shared.Logging;

/// <summary>
///     Loggy singleton
/// </summary>
internal class InsightLogger
{
    /// <summary>
    /// Static, so all instances and the static constructor share one client and one context.
    /// </summary>
    private static readonly TelemetryClient _telemetryClient;
    /// <summary>
    /// Kept only so the finalizer can clear it; nothing joins or waits on this thread.
    /// </summary>
    private static Thread? _thread;

    const string _firstRunKey = "FirstRun";
    const string _serverUri = "ServerUri";
    static InsightLogger()
    {
        // Created synchronously so the field is set before any instance method can run, even while
        // the thread is still configuring it.
        _telemetryClient = new TelemetryClient();
        _thread = new Thread(() =>
        {
            try
            {
                try
                {
                    // The disk-backed channel stores items in a product-named Telemetry folder
                    // under the temp path. The folder is created first so the channel has
                    // somewhere to write, and DeveloperMode follows whether a debugger is
                    // attached.
                    var localAppData = Path.Combine(Path.GetTempPath(), AssemblyHelper.AssemblyProduct, "Telemetry");
                    Directory.CreateDirectory(localAppData);
                    var channel = new ServerTelemetryChannel()
                    {
                        StorageFolder = localAppData,
                        DeveloperMode = Debugger.IsAttached,
                    };
                    // The channel is installed on both the active configuration and the client's
                    // own configuration, so telemetry sent through either one goes through it.
                    channel.Initialize(TelemetryConfiguration.Active);
                    TelemetryConfiguration.Active.TelemetryChannel = channel;
                    _telemetryClient.TelemetryConfiguration.TelemetryChannel = channel;
                }
                catch
                {
                    // If the disk-backed channel cannot be set up, a chained assignment puts one
                    // in-memory channel on both configurations, so telemetry still goes out
                    // without local storage.
                    TelemetryConfiguration.Active.TelemetryChannel
                        = _telemetryClient.TelemetryConfiguration.TelemetryChannel
                            = new InMemoryChannel
                            {
                                DeveloperMode = Debugger.IsAttached,
                            };
                }

                var ram = "";
                var manufacturer = "";
                var model = "";
                // A fresh GUID is made on each process start, so every run of the app counts as
                // its own session.
                var sessionId = Guid.NewGuid().ToString();
                var user = Environment.UserName;
                // The WMI operating system caption is used when present and Environment.OSVersion
                // otherwise. The bitness suffix is appended either way, for example "<caption>
                // x64".
                using var osSearcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem");
                using var osResults = osSearcher.Get();
                var os = (osResults.Cast<ManagementObject>().Select(os => os["Caption"].ToString())
                    .FirstOrDefault() ?? Environment.OSVersion.ToString()) +
                         (Environment.Is64BitOperatingSystem ? " x64" : " x32");
                var version = AssemblyHelper.Version.ToString();
                var userAgent =
                    $"{Assembly.GetEntryAssembly()?.GetName().Name} {version}";
                // Only the first computer-system instance is read; the break leaves the loop after
                // it.
                using var computerClass = new ManagementClass("Win32_ComputerSystem");
                using var computers = computerClass.GetInstances();
                foreach (var instance in computers)
                {
                    var p = (ManagementObject)instance;
                    manufacturer = p["Manufacturer"].ToString();
                    model = p["Model"].ToString();
                    // TotalPhysicalMemory is in bytes, and dividing by 1024 three times and
                    // rounding to a whole number turns 17179869184 into 16. The invariant culture
                    // then formats it as "16 GB".
                    ram = Convert.ToString(
                        Math.Round(
                            Convert.ToDouble(p["TotalPhysicalMemory"]) / 1024 / 1024 / 1024d, 0),
                        CultureInfo.InvariantCulture) + " GB";
                    break;
                }

                _telemetryClient.Context.User.Id = user;
                _telemetryClient.Context.User.UserAgent = userAgent;
                _telemetryClient.Context.Component.Version = version;
                _telemetryClient.Context.Session.Id = sessionId;
                _telemetryClient.Context.Device.Type = "PC";
                _telemetryClient.Context.Device.OemName = manufacturer;
                _telemetryClient.Context.Device.Model = model;
                _telemetryClient.Context.Device.OperatingSystem = os;
                // GlobalProperties.Add throws on a key that is already present. Any exception in
                // this block ends the setup through the outer catch, which leaves the remaining
                // context unset.
                _telemetryClient.Context.GlobalProperties.Add("BuildBranch", AssemblyHelper.BuildBranch);
                _telemetryClient.Context.GlobalProperties.Add("OS Version", Environment.OSVersion.VersionString);
                _telemetryClient.Context.GlobalProperties.Add("Ram", ram);
                _telemetryClient.Context.GlobalProperties.Add("Processor",getProcessorInfo());
                _telemetryClient.Context.GlobalProperties.Add("Lang", CultureInfo.CurrentUICulture.EnglishName);
                _telemetryClient.Context.User.Id = Environment.UserName;
                _telemetryClient.Context.Cloud.RoleInstance = Environment.MachineName;

                // A missing FirstRun value marks the first start. The value is written once, as
                // the UTC date in day-month-two-digit-year form, and is not overwritten later.
                string? firstRun = WindowsRegistry.Read(_firstRunKey);
                if (firstRun == null)
                {
                    WindowsRegistry.Write(_firstRunKey, DateTimeOffset.UtcNow.Date.ToString("dd-MM-yy"));
                }

                // The stored first-run stamp is reported when there is one; otherwise today's UTC
                // date is reported in the same form that was just written.
                _telemetryClient.Context.GlobalProperties.Add(_firstRunKey,
                    firstRun ?? DateTimeOffset.UtcNow.Date.ToString("dd-MM-yy"));
                // The raw registry value of the server address is reported as stored, which can
                // differ from the URI that WpfSettings builds with its loopback fallback.
                _telemetryClient.Context.GlobalProperties.Add(_serverUri, WindowsRegistry.Read(_serverUri));
            }
            catch (Exception)
            {
            }
        });
        // Started without waiting, so creating the logger returns at once while the WMI and
        // registry reads continue in the background.
        _thread.Start();
    }

    /// <summary>
    ///     Set the application insight key
    /// </summary>
    /// <param name="instrumentationKey">API key</param>
    /// <param name="userAgent"></param>
    public void SetKey(string instrumentationKey, string? userAgent = null)
    {
        // Replaces the user agent that the background thread built, and sets it to null when no
        // agent is passed.
        _telemetryClient.InstrumentationKey = instrumentationKey;
        _telemetryClient.Context.User.UserAgent = userAgent;
    }

    /// <summary>
    ///     Associate this machine's IP to the class's identity.
    ///     Use this for every logging session.
    /// </summary>
    /// <param name="id">unique owner id or login</param>
    /// <param name="properties">user properties: username, skills</param>
    public void SetIdentity(string id, params (string, string)[] properties)
    {
        // The same id serves as account and authenticated user. Properties are set through the
        // indexer, so a repeated key overwrites the earlier value instead of throwing.
        _telemetryClient.Context.User.AccountId = id;
        _telemetryClient.Context.User.AuthenticatedUserId = id;
        foreach (var prop in properties)
            _telemetryClient.Context.GlobalProperties[prop.Item1] = prop.Item2;
    }

    /// <summary>
    ///     Events are useful because they let you count things. You can create a metric
    ///     that says “each time this event occurs, add 1 to this metric”. You could also have a
    ///     button in the portal that becomes enabled only when a certain combination of things
    ///     have happened at least once.
    ///
    ///     <code>
    /// Event: Level completed;
    /// Properties: user, map, level number, time, current score, best score, lives left
    ///     </code>
    ///     <r>
    ///         https://learn.microsoft.com/en-us/azure/azure-monitor/app/api-custom-events-metrics
    ///     </r>
    /// </summary>
    public void TrackEvent( string eventName, params (string, string)[]? properties)
    {
        var ev = new Microsoft.ApplicationInsights.DataContracts.EventTelemetry(eventName);
        // Each tuple becomes a custom property, and a null array adds none. A repeated key throws
        // ArgumentException from Properties.Add.
        properties?.ToList().ForEach(p => ev.Properties.Add(p.Item1, p.Item2));
        _telemetryClient.TrackEvent(ev);
    }

    /// <summary>
    ///     Unlike custom events.
    ///     You might get one of these events every millisecond.
    ///     You can send a single value (such as response = 3.2 ms),
    ///     or preaggregate metrics over a period (such as reporting the average response time
    ///     over the last reporting interval).
    ///
    ///     The values of the measurement are aggregated when
    ///     you view them in Metric Explorer or Analytics.
    ///
    ///     import sum: metric; count: metric; average: avg(blabla)
    ///     export sum.item.count(); sum.item.time()
    ///
    ///     <code>
    /// Metric: Enemies
    /// Value: 2
    /// Properties: user, server
    ///     </code>
    ///
    ///     <code>
    /// Metric: Loop
    /// Value: Duration
    /// Properties: machine, url, portal
    ///     </code>
    /// </summary>
    public void TrackMetric(string metricName, double value, params (string, string)[]? properties)
    {
        // Properties are handled the same way as in TrackEvent, and the value is attached to the
        // named metric.
        var ev = new Microsoft.ApplicationInsights.DataContracts.MetricTelemetry(metricName, value);
        properties?.ToList().ForEach(p => ev.Properties.Add(p.Item1, p.Item2));
        _telemetryClient.TrackMetric(ev);
    }

    /// <summary>
    ///     By default, these events include the page URL, so you can get a picture of
    ///     which pages are most or least popular. You can add your own measurements and
    ///     properties to the events.
    ///
    ///     https://learn.microsoft.com/en-us/azure/azure-monitor/app/api-custom-events-metrics#trackpageview
    /// </summary>
    public void TrackPageView(string pageName, params (string, string)[]? properties)
    {
        var pv = new Microsoft.ApplicationInsights.DataContracts.PageViewTelemetry(pageName);
        properties?.ToList().ForEach(p => pv.Properties.Add(p.Item1, p.Item2));
        _telemetryClient.TrackPageView(pv);
    }

    /// <summary>
    ///     Send errors and exceptions.
    ///     https://learn.microsoft.com/en-us/azure/azure-monitor/app/api-custom-events-metrics#trackexception
    ///     https://learn.microsoft.com/en-us/azure/azure-monitor/app/api-custom-events-metrics#trackexception-1
    /// </summary>
    /// <param name="exception">exception</param>
    /// <param name="level">log level</param>
    public void Track(Exception exception, LogLevel level)
    {
        // Each exception counts 1 under "Non-fatal Exception" and 1 under the level name. An Error
        // therefore sends the measurements {Non-fatal Exception: 1, Error: 1} and the property
        // LogLevel=Error.
        var dict = new Dictionary<string, double>
        {
            { "Non-fatal Exception", 1 },
            { level.ToString(), 1 },
        };
        var props = new Dictionary<string, string>
        {
            { "LogLevel", level.ToString() }
        };
        _telemetryClient.TrackException(exception, props, dict);
        // Flushed straight away, so the exception leaves the buffer without waiting for the
        // channel's own sending schedule.
        Flush();
    }
    /// <summary>
    ///     Send errors and exceptions.
    ///     https://learn.microsoft.com/en-us/azure/azure-monitor/app/api-custom-events-metrics#trackexception
    ///     https://learn.microsoft.com/en-us/azure/azure-monitor/app/api-custom-events-metrics#trackexception-1
    /// </summary>
    /// <param name="exception">exception</param>
    /// <param name="path">name of Type thrown from</param>
    /// <param name="level">log level</param>
    public void Track(Exception exception, string path, LogLevel level)
    {
        var dict = new Dictionary<string, double>
        {
            { "Non-fatal Exception", 1 },
            { level.ToString(), 1 },
        };
        // Same as the overload above, plus a path property carrying the name the caller passes.
        var props = new Dictionary<string, string>
        {
            {"path",path},
            { "LogLevel", level.ToString() }
        };
        _telemetryClient.TrackException(exception, props, dict);
        Flush();
    }

    public void Track(string message, string path,
        LogLevel level,
        params (string, string)[]? properties)
    {
        // The message is sent both as the trace text and as a "message" property.
        var props = new Dictionary<string, string>
        {
            {"message",message},
            {"path",path},
            { "LogLevel", level.ToString() }
        };
        // Caller properties are added after the fixed keys, so a caller pair named message, path
        // or LogLevel throws ArgumentException from Dictionary.Add.
        properties?.ToList().ForEach(p => props.Add(p.Item1, p.Item2));

        _telemetryClient.TrackTrace(message, props);
        Flush();
    }

    public void Track(string message, LogLevel level,
        params (string, string)[]? properties)
    {
        var props = new Dictionary<string, string>
        {
            { "LogLevel", level.ToString() }
        };
        // A caller pair named LogLevel collides with the fixed key and throws ArgumentException.
        properties?.ToList().ForEach(p => props.Add(p.Item1, p.Item2));

        _telemetryClient.TrackTrace(message, props);
        Flush();
    }

    public void Track(Exception exception, LogLevel level,
        params (string, string)[]? properties)
    {
        var dict = new Dictionary<string, double>
        {
            { "Non-fatal Exception", 1 },
            { level.ToString(), 1 },
        };
        var props = new Dictionary<string, string>
        {
            { "LogLevel", level.ToString() }
        };
        // Caller pairs join the LogLevel property, while the measurements stay the same as in the
        // other exception overloads.
        properties?.ToList().ForEach(p => props.Add(p.Item1, p.Item2));
        _telemetryClient.TrackException(exception, props, dict);
        Flush();
    }


    /// <summary>
    ///     Flush the data in memory to the application insight cloud
    /// </summary>
    public void Flush()
    {
        _telemetryClient.Flush();
    }

    /// <summary>
    ///     flush on dispose
    /// </summary>
    ~InsightLogger()
    {
        // The finalizer of any instance clears the shared thread field and flushes the static
        // client, which stays in use by other instances.
        _thread = null;
        Flush();
    }

    internal static string getProcessorInfo()
    {
        // Each processor instance overwrites cpuInfo, so the text returned describes the last one,
        // and it is empty when WMI returns no instances.
        using ManagementClass managClass = new ManagementClass("win32_processor");
        using ManagementObjectCollection managCollec = managClass.GetInstances();
        string cpuInfo = string.Empty;
        foreach (var manag in managCollec)
        {
            var properties = (ManagementObject)manag;
            var name = (string)properties["Name"];
            name = name.Replace("(TM)", "™").Replace("(tm)", "™").Replace("(R)", "®").Replace("(r)", "®")
                .Replace("(C)", "©").Replace("(c)", "©").Replace("    ", " ").Replace("  ", " ");
            // Joins name, caption and socket designation with commas, for example "X® Y™ Z,
            // <caption>, <socket>".
            cpuInfo = $"{name}, {((string)properties["Caption"])}, {((string)properties["SocketDesignation"])}";
        }

        return cpuInfo;
    }
}
