/*
 * Collects telemetry from any thread into one FIFO queue and lets a single low-priority background
 * thread turn each item into log calls, an event counter, per-name histograms and activities. Most
 * public calls only wrap their arguments in a small item object and enqueue it. The worker
 * switches on the item type, rents a dictionary filled from the shared global properties, adds the
 * item's own properties, and opens it as a logger scope around one log call. Global properties
 * live in a static dictionary shared by every instance: the constructor fills it directly, and
 * later changes arrive as queued items. Dispose stops intake, drops what is still queued and waits
 * briefly for the worker before releasing the queue, meter and source.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.Metrics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Standard.Constructs.Algo;
using galneTra.Platform.Standard.Constructs.Data;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Win32;
using Humanizer;
using Microsoft.Extensions.Logging;

namespace galneTra.Platform.Telemetry;

/// <summary>
/// Lightweight telemetry client using OpenTelemetry SDK.
/// 
/// Features:
/// - Single background processing thread
/// - Drops all telemetry after dispose
/// </summary>
[Localizable(false)]
public sealed class OpenTelemetryTelemetry : ITelemetry, IDisposable
{
    #region Privates

    /// <summary>
    /// Static, so every instance reads and writes the same set. Keys are property names, and a
    /// later write to a key replaces the earlier value. Each pooled scope dictionary is filled from
    /// it.
    /// </summary>
    private static readonly ConcurrentDictionary<string, object> _globalProperties = new ConcurrentDictionary<string, object>();

    private readonly ISetting<BusinessSetting> _businessSetting;
    private readonly ILogger<OpenTelemetryTelemetry> _logger;
    private readonly Meter _meter;
    private readonly ActivitySource _activitySource;
    private readonly Counter<long> _eventCounter;
    /// <summary>
    /// Holds one histogram per metric name, created on first use by ProcessMetric and reused
    /// afterwards, so two Metric("latency", …) calls record into the same instrument.
    /// </summary>
    private readonly ConcurrentDictionary<string, Histogram<double>> _metricHistograms;
    /// <summary>
    /// Unbounded, so adding never waits for space. With the default backing queue, items are taken
    /// in the order they were added, which is why queued property changes keep their place among
    /// the events around them.
    /// </summary>
    private readonly BlockingCollection<TelemetryItem> _queue;
    private readonly Thread _processingThread;
    /// <summary>
    /// Built from the constructor's global properties and copied into every histogram record. Later
    /// SetGlobalProperty calls update only the dictionary, not this list.
    /// </summary>
    private TagList _globalTags;

    /// <summary>
    /// The generator and the resetter both hand an empty dictionary to _globalProperties.CopyTo, so
    /// a rented scope starts from the global properties rather than the previous item's leftovers.
    /// The disposer only clears.
    /// </summary>
    private readonly Pool<Dictionary<string, object>> _dictionaryPool = new(
                                                                            generator: () =>
                                                                                         {
                                                                                             Dictionary<string, object> dictionary = new();
                                                                                             _globalProperties.CopyTo(dictionary: dictionary);
                                                                                             return dictionary;
                                                                                         },
                                                                            resetter: dictionary =>
                                                                                      {
                                                                                          dictionary.Clear();
                                                                                          _globalProperties.CopyTo(dictionary: dictionary);
                                                                                      },
                                                                            disposer: dictionary => dictionary.Clear());

    /// <summary>
    /// Volatile so the worker thread sees the flag set by Dispose when it checks the next item,
    /// without a lock.
    /// </summary>
    private volatile bool _isDisposed;

    /// <summary>
    /// Meter name for OpenTelemetry metrics.
    /// </summary>
    public const string MeterName = "galneTra.Platform.Telemetry";

    /// <summary>
    /// ActivitySource name for OpenTelemetry traces.
    /// </summary>
    public const string ActivitySourceName = "galneTra.Platform.Telemetry";

    #endregion Privates

    #region Constructors

    /// <summary>
    /// Creates the instruments, starts the worker and then records the machine and session context.
    /// The worker is already running before the context is set, but nothing reaches this instance's
    /// queue until the constructor returns, so the first metric already sees the tags.
    /// </summary>
    public OpenTelemetryTelemetry(ISetting<BusinessSetting> businessSetting, ILogger<OpenTelemetryTelemetry> logger)
    {
        _businessSetting = businessSetting;
        _logger = logger;

        // Listeners that select meters and sources by name must use MeterName and
        // ActivitySourceName. The version recorded is the assembly's.
        _meter = new Meter(name: MeterName, version: AssemblyHelper.Version.ToString());
        _activitySource = new ActivitySource(name: ActivitySourceName, version: AssemblyHelper.Version.ToString());

        // Every custom event adds 1 here, tagged only with its event.type and without the global
        // tags.
        _eventCounter = _meter.CreateCounter<long>(name: "telemetry.events", unit: "events", description: "Number of telemetry events");
        _metricHistograms = new ConcurrentDictionary<string, Histogram<double>>();

        _queue = new BlockingCollection<TelemetryItem>();
        // A background thread does not keep the process alive, so items still queued at process
        // exit may never be handled. Lowest priority keeps telemetry behind application work.
        _processingThread = new Thread(ProcessQueue)
                            {
                                Name = nameof(OpenTelemetryTelemetry),
                                IsBackground = true,
                                Priority = ThreadPriority.Lowest,
                            };
        _processingThread.Start();

        InitializeTelemetryContext();
    }

    #endregion Constructors

    #region Tags n Scopes

    /// <summary>
    /// Any failure while building the values, such as reading the business setting, is swallowed.
    /// The dictionary is built in full before SetGlobalProperties runs, so a throw leaves no
    /// partial set behind.
    /// </summary>
    private void InitializeTelemetryContext()
    {
        try
        {
            // Values are snapshots taken once at construction: RAM is the process working set at
            // that moment as a humanized size string, and Bit carries a leading space.
            Dictionary<string, string> tags = new()
                                                 {
                                                     ["BuildBranch"] = AssemblyHelper.BuildBranch,
                                                     ["CultureInfo"] = CultureInfo.CurrentUICulture.Name,

                                                     ["RAM"] = Environment.WorkingSet.Bytes().Humanize(),
                                                     ["OS"] = Environment.OSVersion.VersionString,
                                                     ["Bit"] = Environment.Is64BitOperatingSystem ? " x64" : " x32",

                                                     ["Product"] = _businessSetting.Value.Product,
                                                     ["UserName"] = Environment.UserName,

                                                     ["SessionId"] = MachineIdentifier.SessionId
                                                 };

            SetGlobalProperties(props: tags);
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Writes straight to the static dictionary on the calling thread, not through the queue. It
    /// then replaces _globalTags with a new list holding only these pairs; TagList is a struct, so
    /// the assignment swaps the whole value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void SetGlobalProperties(Dictionary<string, string> props)
    {
        foreach (KeyValuePair<string, string> kvp in props)
            _globalProperties[key: kvp.Key] = kvp.Value;

        _globalTags = new TagList();
        foreach (KeyValuePair<string, string> kvp in props)
            _globalTags.Add(key: kvp.Key, value: kvp.Value);
    }

    /// <summary>
    /// Sets a property that will be merged with all custom events and traces
    /// </summary>
    /// <param name="name">Name of the property to set</param>
    /// <param name="value">Value to set the property to</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetGlobalProperty(string name, string value) => Add(item: new SetPropertyItem(name: name, value: value));


    /// <summary>
    /// Set Identity globally 
    /// </summary>
    /// <param name="id">user or node id</param>
    /// <param name="properties">additional properties</param>
    public void SetIdentity(string id, params (string key, string value)[] properties)
    {
        // UserId is queued first and the extra pairs after it, in order. A pair keyed UserId, or a
        // repeated key, therefore ends up holding the last value given.
        SetGlobalProperty(name: "UserId", value: id);

        foreach ((string key, string value) in properties)
            SetGlobalProperty(name: key, value: value);
    }

    #endregion Tags n Scopes

    #region New Events

    /// <summary>
    /// Same path as SetGlobalProperty: the value reaches the shared dictionary when the worker gets
    /// to it, and is dropped once the instance is disposed.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Set(string propertyName, string propertyValue) =>
        Add(item: new SetPropertyItem(name: propertyName, value: propertyValue));

    /// <summary>
    /// Each status helper logs its own name as the value, so Completed("Upload") queues an event
    /// named Upload with value Completed. The overloads without a name use the status for both.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Completed(string eventName, params (string, string)[] properties) => Event(name: eventName, value: nameof(Completed), properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Failed(string eventName, params (string, string)[] properties) => Event(name: eventName, value: nameof(Failed), properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void TimedOut(string eventName, params (string, string)[] properties) => Event(name: eventName, value: nameof(TimedOut), properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Succeeded(string eventName, params (string, string)[] properties) => Event(name: eventName, value: nameof(Succeeded), properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Starting(string eventName, params (string, string)[] properties) => Event(name: eventName, value: nameof(Starting), properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Starting(params (string, string)[] properties) => Event(name: nameof(Starting), value: nameof(Starting), properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Started(string eventName, params (string, string)[] properties) => Event(name: eventName, value: nameof(Started), properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Started(params (string, string)[] properties) => Event(name: nameof(Started), value: nameof(Started), properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Stopping(string eventName, params (string, string)[] properties) => Event(name: eventName, value: nameof(Stopping), properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Stopping(params (string, string)[] properties) => Event(name: nameof(Stopping), value: nameof(Stopping), properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Stopped(string eventName, params (string, string)[] properties) => Event(name: eventName, value: nameof(Stopped), properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Stopped(params (string, string)[] properties) => Event(name: nameof(Stopped), value: nameof(Stopped), properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Restarting(string eventName, params (string, string)[] properties) => Event(name: eventName, value: nameof(Restarting), properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Restarting(params (string, string)[] properties) => Event(name: nameof(Restarting), value: nameof(Restarting), properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Terminated(string eventName, params (string, string)[] properties) => Event(name: eventName, value: nameof(Terminated), properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Terminated(params (string, string)[] properties) => Event(name: nameof(Terminated), value: nameof(Terminated), properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Crashed(string eventName, params (string, string)[] properties) => Event(name: eventName, value: nameof(Crashed), properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Crashed(params (string, string)[] properties) => Event(name: nameof(Crashed), value: nameof(Crashed), properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Created(EntityKind entityKind, params (string, string)[] properties) => Event(name: nameof(Created), value: entityKind, properties: properties);

    /// <summary>
    /// The type name comes from the generic argument, so Created&lt;Order&gt;() queues name
    /// Created, value Order.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Created<TEntity>(params (string, string)[] properties) => Event(name: nameof(Created), value: typeof(TEntity).Name, properties: properties);

    /// <summary>
    /// The entity argument is not read; it only lets the compiler infer TEntity. An instance held
    /// in a base-typed variable therefore reports the base type's name.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Created<TEntity>(TEntity entity, params (string, string)[] properties) => Event(name: nameof(Created), value: typeof(TEntity).Name, properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Updated(EntityKind entityKind, params (string, string)[] properties) => Event(name: nameof(Updated), value: entityKind, properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Updated<TEntity>(params (string, string)[] properties) => Event(name: nameof(Updated), value: typeof(TEntity).Name, properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Updated<TEntity>(TEntity entity, params (string, string)[] properties) => Event(name: nameof(Updated), value: typeof(TEntity).Name, properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Deleted<TEntity>(params (string, string)[] properties) => Event(name: nameof(Deleted), value: typeof(TEntity).Name, properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Deleted<TEntity>(TEntity entity, params (string, string)[] properties) => Event(name: nameof(Deleted), value: typeof(TEntity).Name, properties: properties);

    /// <summary>
    /// The event name is the outcome and the value is built from the kind and the action, so these
    /// results group under Failed or Succeeded rather than under the entity.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Failed(EntityKind entityKind, EntityAction entityAction, params (string, string)[] properties) => Event(name: nameof(Failed), value: $"${entityKind}.{entityAction}", properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Succeeded(EntityKind entityKind, EntityAction entityAction, params (string, string)[] properties) => Event(name: nameof(Succeeded), value: $"${entityKind}.{entityAction}", properties: properties);

    /// <summary>
    /// As with the entity overloads above, only the static type TEntity is named; the entity itself
    /// is not read.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Failed<TEntity>(TEntity entity, EntityAction entityAction, params (string, string)[] properties) => Event(name: nameof(Failed), value: $"${typeof(TEntity).Name}.{entityAction}", properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Succeeded<TEntity>(TEntity entity, EntityAction entityAction, params (string, string)[] properties) => Event(name: nameof(Succeeded), value: $"${typeof(TEntity).Name}.{entityAction}", properties: properties);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void TimedOut<TEntity>(TEntity entity, EntityAction entityAction, params (string, string)[] properties) => Event(name: nameof(TimedOut), value: $"${typeof(TEntity).Name}.{entityAction}", properties: properties);

    /// <summary>
    /// Runs synchronously on the caller's thread, and the returned task is already complete when it
    /// comes back. Off Windows it does nothing.
    /// </summary>
    public async Task PushEventLogCrash(CancellationToken cancellationToken = default)
    {
        if (!OperatingSystem.IsWindows()) return;

        string appName = _businessSetting.Value.Product;
        // The last successful scan time is read from the registry; if it is missing or doesn't
        // parse, the scan covers the last seven days. The stored text uses the "O" format, and
        // RoundtripKind parsing keeps it a local-kind time comparable with TimeGenerated.
        DateTime cutoff = DateTime.TryParse(s: WindowsRegistry.Read(keyName: nameof(PushEventLogCrash), defaultValue: null), provider: CultureInfo.InvariantCulture, styles: DateTimeStyles.RoundtripKind, result: out DateTime ldTimeStops)
                              ? ldTimeStops
                              : DateTime.Now.AddDays(-7);
        // Taken before the scan starts, so an entry written while the log is being read falls
        // after the next cutoff and is picked up next time rather than skipped.
        DateTime ldTimeNow = DateTime.Now;

        try
        {
            using EventLog log = new EventLog(logName: "Application");
            // Entries are walked newest first, and TakeWhile stops at the first one older than the
            // cutoff. Only the recent tail is examined, not the whole log. Cancellation ends the
            // walk, and the stored cutoff is then left as it was.
            IEnumerable<EventLogEntry> entries = log.Entries
                                                    .Cast<EventLogEntry>()
                                                    .Reverse()
                                                    .TakeWhile(predicate: entry => entry.TimeGenerated >= cutoff && !cancellationToken.IsCancellationRequested)
                                                    .Where(predicate: entry =>
                                                                          entry.EntryType == EventLogEntryType.Error
                                                                          && entry.Message.Contains(value: appName, comparisonType: StringComparison.OrdinalIgnoreCase));

            // The query runs lazily here, so errors from reading or filtering the log surface
            // inside this loop and go to the catch below.
            foreach (EventLogEntry entry in entries)
            {
                // Items go straight onto the queue rather than through Add, so the disposed check
                // is skipped. After Dispose the add throws, the catch takes it and the cutoff is
                // not advanced. The entry message is kept twice, as the log message and as a
                // property.
                _queue.Add(item: new ExceptionItem(ex: new Exception(message: entry.ToString()),
                                                   message: entry.Message,
                                                   props:
                                                   [
                                                       (key: "CrashType", value: "EventLogCrash"),
                                                       (key: nameof(EventLogEntry.MachineName), value: entry.MachineName),
                                                       (key: nameof(EventLogEntry.TimeGenerated), value: entry.TimeGenerated.ToString(format: "O")),
                                                       (key: nameof(EventLogEntry.Message), value: entry.Message)
                                                   ]), cancellationToken: cancellationToken);
            }

            // The new cutoff is stored only after every matching entry has been queued. If
            // anything throws earlier, the stored time stays as it was and the next run scans the
            // same window again. A walk cut short by cancellation throws here for the same reason.
            cancellationToken.ThrowIfCancellationRequested();
            // The scan's start time is stored, not the newest entry's time, so the next window
            // begins where this scan began.
            WindowsRegistry.Write(keyName: nameof(PushEventLogCrash), value: ldTimeNow.ToString(format: "O", provider: CultureInfo.InvariantCulture));
        }
        catch
        {
            // ignored
        }

        await Task.CompletedTask;
    }

    #endregion New Events

    #region ITelemetryClient Implementation

    /// <summary>
    /// Every public event call ends here. When the worker logs it, the name becomes event.type and
    /// the value fills microsoft.custom_event.name.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Event(string name, string value, (string, string)[] properties) => Add(item: new CustomEventItem(name: name, value: value, props: properties));

    /// <summary>
    /// Recorded into a histogram by name, with the global tags plus these properties, and also
    /// logged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Metric(string name, double value, (string, string)[] properties) => Add(item: new MetricItem(name: name, value: value, props: properties));

    /// <summary>
    /// A page view is a custom event named PageView whose value is the page.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PageView(string value, (string, string)[] properties) => Add(item: new CustomEventItem(name: nameof(PageView), value: value, props: properties));

    /// <summary>
    /// A click is an event named Click, with the method as its value and the page as its only
    /// property.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Click(string pageName, string methodName) => Add(item: new CustomEventItem(name: nameof(Click), value: methodName, props: [(key: "PageName", value: pageName)]));

    /// <summary>
    /// Wraps the exception with no extra message; the worker logs it at Error level with the
    /// exception attached.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Exception(Exception exception, (string, string)[] properties) =>
        Add(item: new ExceptionItem(ex: exception, message: null, props: properties));

    /// <summary>
    /// The level is kept with the item, so the logger's level filtering applies when the worker
    /// logs it, after queuing.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Trace(string message, LogLevel level, string source, (string, string)[] properties) =>
        Add(item: new TraceItem(message: message, level: level, source: source, props: properties));

    /// <summary>
    /// Telemetry sent after dispose is dropped, as the class promises: the flag is checked first,
    /// and an add that races with Dispose and meets the completed or disposed queue is ignored.
    /// </summary>
    private void Add(TelemetryItem item)
    {
        if (_isDisposed) return;
        try
        {
            _queue.Add(item: item);
        }
        catch (InvalidOperationException)
        {
            // ignored; ObjectDisposedException is an InvalidOperationException too
        }
    }

    #endregion ITelemetryClient Implementation

    #region Queue Processing

    /// <summary>
    /// Runs on the worker thread for the life of the instance. GetConsumingEnumerable blocks while
    /// the queue is empty, and ends once CompleteAdding has been called and the queue is drained.
    /// </summary>
    private void ProcessQueue()
    {
        // The outer catch ends the thread quietly if the enumeration itself throws.
        try
        {
            // GetConsumingEnumerable blocks convenient giving lower thread footprint (lower hardware utilization)
            foreach (TelemetryItem item in _queue.GetConsumingEnumerable())
            {
                // Drop all telemetry if disposed
                if (_isDisposed) break;

                try
                {
                    switch (item)
                    {
                        case CustomEventItem eventItem:
                            // The handlers are awaited synchronously, so items are handled one at
                            // a time in queue order. A handler's exception reaches the inner catch
                            // for that item only.
                            ProcessEvent(item: eventItem).GetAwaiter().GetResult();
                            break;
                        case MetricItem metricItem:
                            ProcessMetric(item: metricItem).GetAwaiter().GetResult();
                            break;
                        case ExceptionItem exceptionItem:
                            ProcessException(item: exceptionItem).GetAwaiter().GetResult();
                            break;
                        case TraceItem traceItem:
                            ProcessTrace(item: traceItem).GetAwaiter().GetResult();
                            break;
                        case SetPropertyItem propertyItem:
                            ProcessSetProperty(item: propertyItem);
                            break;
                        // A flush item has no work; it only passes through the queue.
                        case FlushItem:
                            break;
                    }
                }
                catch (Exception)
                {
                    // Continue processing other items
                }
            }
        }
        catch (Exception)
        {
            // ignored
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private async Task ProcessEvent(CustomEventItem item)
    {
        // The rented dictionary already holds the global properties. It must go back to the pool
        // only after the scope using it is closed; the using inside the try guarantees this,
        // because it is disposed before the finally runs.
        Dictionary<string, object> scope = await _dictionaryPool.RentAsync();

        try
        {
            // Use both microsoft.custom_event.name and event.type for KQL queries
            _eventCounter.Add(delta: 1L, tag: new KeyValuePair<string, object>(key: CustomEventItem.EventTypeKey, value: item.Name));

            // Add all properties as structured log properties for KQL queries
            scope.Append(properties: item.Properties);
            scope.Append(properties: (key: CustomEventItem.EventTypeKey, value: item.Name));

            using IDisposable _ = _logger.BeginScope(state: scope);

            // The template expands to {microsoft.custom_event.name} {event.type} and is filled by
            // Value, then Name. Completed("Upload") logs microsoft.custom_event.name = Completed
            // and event.type = Upload.
            _logger.LogInformation(eventId: default,
                                   message: $"{{{CustomEventItem.Namespace}}} {{{CustomEventItem.EventTypeKey}}}",
                                   args: [item.Value, item.Name]);
        }
        finally
        {
            _dictionaryPool.Return(entry: scope);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private async Task ProcessMetric(MetricItem item)
    {
        Dictionary<string, object> scope = await _dictionaryPool.RentAsync();

        try
        {
            // Record to OpenTelemetry Histogram for pre-aggregated metrics
            Histogram<double> histogram = _metricHistograms.GetOrAdd(key: item.Name, valueFactory: (name, meter) => meter.CreateHistogram<double>(name: name), factoryArgument: _meter);
            // TagList is a struct, so this is a copy, and adding the item's properties below
            // leaves _globalTags unchanged. Metric("latency", 12.5, [("disk", "C")]) records 12.5
            // with the global tags plus disk=C.
            TagList tags = _globalTags;

            foreach ((string? key, string? value) in item.Properties)
                tags.Add(key: key, value: value);

            histogram.Record(value: item.Value, tagList: tags);

            // Emit Span if there's an active parent trace
            using Activity? activity = _activitySource.StartActivity(name: item.Name, kind: ActivityKind.Internal);

            // StartActivity returns null when nothing listens to this source, hence the null
            // checks. When an activity does start, it stays current until the method ends, so the
            // log call below runs inside it.
            activity?.SetTag(key: "metric.value", value: item.Value);

            foreach ((string? key, string? value) in item.Properties)
                activity?.SetTag(key: key, value: value);

            // Merge properties with global properties for structured logging
            scope.Append(properties: item.Properties);
            // The scope's event.type is Metric, while the metric's own name and value go into the
            // log arguments.
            scope.Append(properties: (key: CustomEventItem.EventTypeKey, value: nameof(Metric)));

            using IDisposable _ = _logger.BeginScope(state: scope);

            // Log as unstructured metrics for KQL queries
            _logger.LogInformation(eventId: default,
                                   message: $"{{{CustomEventItem.Namespace}}} {{MetricName}} {{MetricValue}}",
                                   args: [nameof(Metric), item.Name, item.Value]);
        }
        finally
        {
            _dictionaryPool.Return(entry: scope);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private async Task ProcessException(ExceptionItem item)
    {
        Dictionary<string, object> scope = await _dictionaryPool.RentAsync();

        try
        {
            // Add properties to scope for structured logging
            scope.Append(properties: item.Properties);
            scope.Append(properties: (key: CustomEventItem.EventTypeKey, value: nameof(Exception)));

            using IDisposable _ = _logger.BeginScope(state: scope);

            // For an event-log crash this logs the entry message, a colon, then the exception's
            // message, which holds the entry's ToString text.
            if (item.Message is not null)
                _logger.LogError(exception: item.Exception, message: "{Message}: {ExceptionMessage}", args: [item.Message, item.Exception.Message]);
            else
                _logger.LogError(exception: item.Exception, message: "{Message}", args: [item.Exception.Message]);
        }
        finally
        {
            _dictionaryPool.Return(entry: scope);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private async Task ProcessTrace(TraceItem item)
    {
        Dictionary<string, object> scope = await _dictionaryPool.RentAsync();

        try
        {
            // Add properties to scope for structured logging
            scope.Append(properties: item.Properties);
            scope.Append(properties: (key: CustomEventItem.EventTypeKey, value: nameof(Trace)));

            // Set after the properties, so a source replaces any property also named source.
            if (item.Source is not null)
                scope["source"] = item.Source;

            using IDisposable _ = _logger.BeginScope(state: scope);

            // Log as structured trace
            _logger.Log(logLevel: item.Level, eventId: default, message: "{Message}", args: [item.Message]);
        }
        finally
        {
            _dictionaryPool.Return(entry: scope);
        }
    }

    /// <summary>
    /// Runs on the worker, so the change is applied in queue order. It updates only the static
    /// dictionary, which all instances share, and leaves _globalTags as the constructor built it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void ProcessSetProperty(SetPropertyItem item) => _globalProperties[key: item.Name] = item.Value;

    #endregion Queue Processing

    #region ICommunicationChannel Implementation

    /// <summary>
    /// Queues a no-op item and returns a task that is already complete, so callers don't wait for
    /// earlier items to be handled. The unbounded queue never blocks the add, but an already
    /// cancelled token makes it throw.
    /// </summary>
    public Task Flush(CancellationToken cancellationToken = default)
    {
        if (_isDisposed) return Task.CompletedTask;

        // Add a flush item to the queue
        _queue.Add(item: new FlushItem(), cancellationToken: cancellationToken);

        return Task.CompletedTask;
    }

    public void Dispose()
    {
        if (_isDisposed) return;

        // Set first, so Add refuses new items and the worker drops anything still queued instead
        // of draining it.
        _isDisposed = true;

        // Wakes the worker if it is blocked waiting, so its loop can end.
        _queue.CompleteAdding();

        // Wait for thread to finish (with timeout)
        if (_processingThread.IsAlive)
        {
            // If the worker is still busy after five seconds, disposal carries on regardless and
            // the queue is disposed under it.
            _processingThread.Join(timeout: TimeSpan.FromSeconds(value: 5));
        }

        _queue.Dispose();
        _meter.Dispose();
        _activitySource.Dispose();

        // The returned task is discarded, so Dispose does not wait for the pool to finish.
        _ = _dictionaryPool.DisposeAsync();
    }

    #endregion ICommunicationChannel Implementation

    #region Telemetry Item Classes

    /// <summary>
    /// Marker base. ProcessQueue picks a handler by the concrete type, and a type without a case is
    /// taken and ignored.
    /// </summary>
    private abstract class TelemetryItem;

    private sealed class CustomEventItem : TelemetryItem
    {
        /// <summary>
        /// Namespace is the placeholder name used in the log templates; EventTypeKey is both the
        /// scope key and the counter tag.
        /// </summary>
        public const string Namespace = "microsoft.custom_event.name";
        public const string EventTypeKey = "event.type";

        public readonly string Name;
        public readonly string Value;
        /// <summary>
        /// Holds the caller's array, not a copy, so changing it before the worker reaches the item
        /// changes what is logged.
        /// </summary>
        public readonly (string Key, string? Value)[] Properties;

        public CustomEventItem(string name, string value, (string Key, string? Value)[] props)
        {
            Name = name;
            Value = value;
            Properties = props;
        }
    }

    /// <summary>
    /// Name selects the histogram; Value is both recorded and logged.
    /// </summary>
    private sealed class MetricItem(string name, double value, (string Key, string? Value)[] props) : TelemetryItem
    {
        public readonly string Name = name;
        public readonly double Value = value;
        public readonly (string Key, string? Value)[] Properties = props;
    }

    /// <summary>
    /// Message is null for Exception() calls and set for event-log crashes, and ProcessException
    /// picks its template by it.
    /// </summary>
    private sealed class ExceptionItem(Exception ex, string? message, (string Key, string? Value)[] props) : TelemetryItem
    {
        public readonly Exception Exception = ex;
        public readonly string? Message = message;
        public readonly (string Key, string? Value)[] Properties = props;
    }

    /// <summary>
    /// Source, when not null, becomes the scope's source key.
    /// </summary>
    private sealed class TraceItem(string message, LogLevel level, string source, (string Key, string? Value)[] props) : TelemetryItem
    {
        public readonly string Message = message;
        public readonly LogLevel Level = level;
        public readonly string Source = source;
        public readonly (string Key, string? Value)[] Properties = props;
    }

    private sealed class FlushItem : TelemetryItem;

    /// <summary>
    /// Name and Value go straight into the shared global properties when the worker processes the
    /// item.
    /// </summary>
    private sealed class SetPropertyItem : TelemetryItem
    {
        public readonly string Name;
        public readonly string Value;

        public SetPropertyItem(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }

    #endregion Telemetry Item Classes
}
