/*
 * Sends the app's telemetry through one shared Application Insights client. A static constructor
 * creates the client and starts a background thread. That thread picks a disk-backed or in-memory
 * channel, then fills the client context from WMI, the environment and the registry. The Track
 * methods wrap their inputs as events, metrics, page views or exceptions and pass them to that
 * client, so each item carries whatever context has been set by then. Created, edited and deleted
 * records become metrics of value 1 named after the entity.
 */
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.WindowsServer.TelemetryChannel;

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Threading;

using galneTra.Platform.Standard.Helpers;

namespace galneTra.Platform.WPF.Shared.Telemetry;

#pragma warning disable CA1034

internal class InsightTracker : ITracky
{
    private static Thread? _thread;
    /// <summary>
    /// Static, so every instance and the static facade send through the same client, context and
    /// channel.
    /// </summary>
    private static readonly TelemetryClient? _telemetryClient;

    /// <summary>
    /// Used both as the registry value name and as the global property name for the first-run date.
    /// </summary>
    private const string _firstRunKey = "FirstRun";
    private const string _serverUri = "ServerUri";

    /// <summary>
    /// Runs once, on first use of the type; items tracked before the thread finishes go out with
    /// only the context set so far.
    /// </summary>
    static InsightTracker()
    {
        _telemetryClient = new TelemetryClient();

        _thread = new Thread(new ThreadStart(() =>
        {
            try
            {
                try
                {
                    // Unsent items are stored in a per-product folder under the temp path;
                    // CreateDirectory does nothing if the folder already exists.
                    string storageFolder = Path.Combine(Path.GetTempPath(), AssemblyHelper.AssemblyProduct, "Telemetry");
                    Directory.CreateDirectory(storageFolder);

                    ServerTelemetryChannel channel = new()
                    {
                        StorageFolder = storageFolder,
                        DeveloperMode = Debugger.IsAttached
                    };
                    // The channel is initialized with the active configuration before it is
                    // assigned to both that configuration and the client, so both send through one
                    // channel.
                    channel.Initialize(TelemetryConfiguration.Active);
                    TelemetryConfiguration.Active.TelemetryChannel = channel;
                    _telemetryClient.TelemetryConfiguration.TelemetryChannel = channel;
                }
                catch
                {
                    // If the folder or channel setup throws, an in-memory channel takes its place
                    // and nothing is kept on disk.
                    TelemetryConfiguration.Active.TelemetryChannel = _telemetryClient.TelemetryConfiguration.TelemetryChannel = new InMemoryChannel()
                    {
                        DeveloperMode = Debugger.IsAttached
                    };
                }

                string ram = "";
                string oemName = "";
                string model = "";

                string sessionId = Guid.NewGuid().ToString();
                string userName = Environment.UserName;
                using ManagementObjectSearcher osSearcher = new("SELECT Caption FROM Win32_OperatingSystem");
                using ManagementObjectCollection osResults = osSearcher.Get();
                // Takes the first Caption returned by WMI, or Environment.OSVersion when none
                // comes back, and appends " x64" or " x32" from the OS bitness.
                string os = ((osResults.Cast<ManagementObject>().Select(os => os["Caption"].ToString())).FirstOrDefault() ?? Environment.OSVersion.ToString())
                    + ((Environment.Is64BitOperatingSystem == true) ? " x64" : " x32");
                string version = AssemblyHelper.Version.ToString();
                string userAgent = Assembly.GetEntryAssembly()?.GetName().Name + " " + version;

                using ManagementClass computerClass = new("Win32_ComputerSystem");
                using ManagementObjectCollection computers = computerClass.GetInstances();
                foreach (ManagementObject computer in computers)
                {
                    oemName = computer["Manufacturer"].ToString() ?? "";
                    model = computer["Model"].ToString() ?? "";
                    // TotalPhysicalMemory is in bytes, so 17179869184 divided by 1048576 gives
                    // 16384, then by 1024 gives 16, stored as "16 GB" with invariant formatting.
                    ram = (Convert.ToString(Math.Round(Convert.ToDouble(computer["TotalPhysicalMemory"]) / 1048576 / 1024, 0), System.Globalization.CultureInfo.InvariantCulture) + " GB");
                    break;
                }

                _telemetryClient.Context.User.Id = userName;
                _telemetryClient.Context.User.UserAgent = userAgent;
                _telemetryClient.Context.Component.Version = version;
                _telemetryClient.Context.Session.Id = sessionId;

                _telemetryClient.Context.Device.Type = "PC";
                _telemetryClient.Context.Device.OemName = oemName;
                _telemetryClient.Context.Device.Model = model;
                _telemetryClient.Context.Device.OperatingSystem = os;

                // Global
                _telemetryClient.Context.GlobalProperties.Add("BuildBranch", AssemblyHelper.BuildBranch);

                _telemetryClient.Context.GlobalProperties.Add("OS Version", Environment.OSVersion.VersionString);
                _telemetryClient.Context.GlobalProperties.Add("Ram", ram);
                _telemetryClient.Context.GlobalProperties.Add("Processor", GetProcessorInformation());
                _telemetryClient.Context.GlobalProperties.Add("Lang", System.Globalization.CultureInfo.CurrentUICulture.EnglishName);
                _telemetryClient.Context.User.Id = Environment.UserName;
                _telemetryClient.Context.Cloud.RoleInstance = Environment.MachineName;

                // The value is null on the first run; today's date is then written so later runs
                // report that same first-run date, while this run reports today.
                string firstUse = WindowsRegistry.Read(_firstRunKey)!;

                if (firstUse == null)
                {
                    WindowsRegistry.Write(_firstRunKey, DateTimeOffset.UtcNow.Date.ToString("dd-MM-yy"));
                }
                _telemetryClient.Context.GlobalProperties.Add(_firstRunKey, firstUse ?? DateTimeOffset.UtcNow.Date.ToString("dd-MM-yy"));

                _telemetryClient.Context.GlobalProperties.Add(_serverUri, WindowsRegistry.Read(_serverUri)!);
            }
            catch (Exception)
            {
            }
        }));

        _thread.Start();
    }

    public void TrackSuccess(string operation, params (string Name, string Value)[] proprietes)
    {
        // Union appends the operation pair and drops repeated pairs; a caller pair already named
        // "operation" with another value makes Properties.Add in TrackEvent throw.
        TrackEvent("Success", proprietes.Union(new[] { ("operation", operation) }).ToArray());
    }

    public void TrackFailure(string operation, params (string Name, string Value)[] proprietes)
    {
        TrackEvent("Failure", proprietes.Union(new[] { ("operation", operation) }).ToArray());
    }

    /// <summary>
    /// Flushes the shared static client, so items queued by every caller are sent.
    /// </summary>
    ~InsightTracker()
    {
        Flush();
    }

    /// <summary>
    /// Overwrites the user agent the setup thread assigns; whichever assignment runs last wins, and
    /// a null agent clears it.
    /// </summary>
    public void SetKey(string instrumentationKey, string? userAgent = null)
    {
        _telemetryClient.InstrumentationKey = instrumentationKey;
        _telemetryClient.Context.User.UserAgent = userAgent;
    }

    public void SetIdentity(string id, params (string Name, string Value)[] proprietes)
    {
        _telemetryClient.Context.User.AccountId = id;
        _telemetryClient.Context.User.AuthenticatedUserId = id;

        // The indexer adds or replaces each property, so calling this again updates values instead
        // of throwing on an existing name.
        foreach ((string Name, string Value) in proprietes)
        {
            _telemetryClient.Context.GlobalProperties[Name] = Value;
        }
    }

    public void TrackEvent(string eventName, params (string Name, string Value)[] properties)
    {
        EventTelemetry telemetry = new(eventName);
        // A null array is skipped; a repeated name within it throws from Properties.Add.
        properties?.ToList().ForEach(p => telemetry.Properties.Add(p.Name, p.Value));
        _telemetryClient.TrackEvent(telemetry);
    }

    public void TrackMetric(string metricName, double value, params (string Name, string Value)[] properties)
    {
        MetricTelemetry telemetry = new(metricName, value);
        properties?.ToList().ForEach(p => telemetry.Properties.Add(p.Name, p.Value));
        _telemetryClient.TrackMetric(telemetry);
    }

    public void TrackPageView(string pageName, params (string Name, string Value)[] properties)
    {
        PageViewTelemetry telemetry = new(pageName);
        properties?.ToList().ForEach(p => telemetry.Properties.Add(p.Name, p.Value));
        _telemetryClient.TrackPageView(telemetry);
    }

    public void TrackClick(string view, string eventName, params (string Name, string Value)[] properties)
    {
        // Sent as an event named after the handler, with the view type name and "event" = "Click"
        // appended.
        var proprietes = properties.ToList();
        proprietes.Add(("view", view));
        proprietes.Add(("event", "Click"));
        TrackEvent(eventName, proprietes.ToArray());
    }

    public void TrackUxError(Exception exception)
    {
        _telemetryClient.TrackException(exception);
    }

    /// <summary>
    /// Unlike the params overload, the operation becomes the event name and "Success" goes in the
    /// operation property, so the two overloads send differently shaped events.
    /// </summary>
    public void TrackSuccess(string operation, string message)
    {
        TrackEvent(operation, ("operation", "Success"), ("message", message));
    }

    public void TrackFailure(string operation, string message)
    {
        TrackEvent(operation, ("operation", "Failure"), ("message", message));
    }

    /// <summary>
    /// Summing these metrics per entity and operation gives change counts.
    /// </summary>
    public void TrackCreated(string entity, params (string Name, string Value)[] proprietes)
    {
        var proprietesList = proprietes.ToList();
        proprietesList.Add(("operation", "Created"));
        TrackMetric(entity, 1, proprietesList.ToArray());
    }

    public void TrackEdited(string entity, params (string Name, string Value)[] proprietes)
    {
        var proprietesList = proprietes.ToList();
        proprietesList.Add(("operation", "Edited"));
        TrackMetric(entity, 1, proprietesList.ToArray());
    }

    public void TrackDeleted(string entity, params (string Name, string Value)[] proprietes)
    {
        var proprietesList = proprietes.ToList();
        proprietesList.Add(("operation", "Deleted"));
        TrackMetric(entity, 1, proprietesList.ToArray());
    }

    public void TrackAppStart()
    {
        TrackMetric("AppStart", 1);
    }

    public void TrackAppClose()
    {
        TrackMetric("AppClose", 1);
    }

    public void Flush()
    {
        _telemetryClient.Flush();
    }

    /// <summary>
    /// Reads every processor from WMI but keeps only the last one's text, so a multi-socket machine
    /// reports one processor.
    /// </summary>
    internal static string GetProcessorInformation()
    {
        using ManagementClass mc = new("win32_processor");
        using ManagementObjectCollection moc = mc.GetInstances();
        string strInfo = string.Empty;

        foreach (ManagementObject mo in moc)
        {
            string name = (string)mo["Name"];
            // Turns "Vendor(R) Chip(TM)" into "Vendor® Chip™" and shortens runs of spaces.
            name = name.Replace("(TM)", "™")
                       .Replace("(tm)", "™")
                       .Replace("(R)", "®")
                       .Replace("(r)", "®")
                       .Replace("(C)", "©")
                       .Replace("(c)", "©")
                       .Replace("    ", " ")
                       .Replace("  ", " ");

            strInfo = $"{name}, {(string)mo["Caption"]}, {(string)mo["SocketDesignation"]}";
        }
        return strInfo;
    }
}
