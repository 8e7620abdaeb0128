/*
 * Offers static and extension entry points that forward each tracking call to one lazily created
 * InsightTracker. The first call creates it, which starts its background context setup; later
 * calls reuse it. Generic overloads fall back to the runtime type name of the extended object when
 * no explicit name is given, and Push sends anything still queued.
 */
using Microsoft.ApplicationInsights.DataContracts;

using System;
using System.Runtime.CompilerServices;

namespace galneTra.Platform.WPF.Shared.Telemetry;

#pragma warning disable CS8321

public static class Tracky
{
    private static InsightTracker Tracker => _lazyTracker.Value;

    /// <summary>
    /// Lazy's default mode is thread-safe, so concurrent first calls still create just one tracker.
    /// </summary>
    private static readonly Lazy<InsightTracker> _lazyTracker = new(() => new InsightTracker());

    public static void SetIdentity(string id, params (string Name, string Value)[] proprietes)
    {
        Tracker.SetIdentity(id, proprietes);
    }

    public static void SetKey(string instrumentationKey, string userAgent)
    {
        Tracker.SetKey(instrumentationKey, userAgent);
    }

    public static void TrackUxError(this Exception exception)
    {
        Tracker.TrackUxError(exception);
    }

    public static void TrackSucess(this string operation, string? message = null)
    {
        // A null message is passed on as is and becomes the "message" property value.
        Tracker.TrackSuccess(operation, message!);
    }

    public static void TrackSucess(this string operation, params (string Name, string Value)[] proprietes)
    {
        Tracker.TrackSuccess(operation, proprietes);
    }

    /// <summary>
    /// With a null operation, an object of type SaveButton reports "SaveButton"; the object must
    /// then be non-null.
    /// </summary>
    public static void TrackSucess<T>(this T @object, string? operation, params (string Name, string Value)[] proprietes)
    {
        Tracker.TrackSuccess(operation ?? @object!.GetType().Name, proprietes);
    }

    public static void TrackFailure(this string operation, string? message = null)
    {
        Tracker.TrackFailure(operation, message!);
    }

    public static void TrackFailure(this string operation, params (string Name, string Value)[] proprietes)
    {
        Tracker.TrackFailure(operation, proprietes);
    }

    public static void TrackFailure<T>(this T @object, string? operation, params (string Name, string Value)[] proprietes)
    {
        Tracker.TrackFailure(operation ?? @object!.GetType().Name, proprietes);
    }

    public static void TrackCreated(this string entity, params (string Name, string Value)[] proprietes)
    {
        Tracker.TrackCreated(entity, proprietes);
    }

    public static void TrackEdited(this string entity, params (string Name, string Value)[] proprietes)
    {
        Tracker.TrackEdited(entity, proprietes);
    }

    public static void TrackDeleted(this string entity, params (string Name, string Value)[] proprietes)
    {
        Tracker.TrackDeleted(entity, proprietes);
    }

    public static void TrackAppStart()
    {
        Tracker.TrackAppStart();
    }

    public static void TrackAppClose()
    {
        Tracker.TrackAppClose();
    }

    public static void TrackEvent<T>(this T @object, string? eventName, params (string Name, string Value)[] properties)
    {
        Tracker.TrackEvent(eventName ?? @object!.GetType().Name, properties);
    }

    public static void TrackMetric<T>(this T @object, string? metricName, double value, params (string Name, string Value)[] properties)
    {
        Tracker.TrackMetric(metricName ?? @object!.GetType().Name, value, properties);
    }

    public static void Track(this Exception exception)
    {
        Tracker.TrackUxError(exception);
    }

    public static void TrackPageView<T>(this T @object, string? pageName, params (string Name, string Value)[] properties)
    {
        Tracker.TrackPageView(pageName ?? @object!.GetType().Name, properties);
    }

    /// <summary>
    /// The event name defaults to the calling member, so a call from Save_Click sends event
    /// "Save_Click" with the view's type name as "view".
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void TrackClick<T>(this T view, [CallerMemberName] string? name = null, params (string Name, string Value)[] properties)
    {
        Tracker.TrackClick(view!.GetType().Name, name, properties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static void Track([CallerMemberName] string? name = null)
    {
        Tracker.TrackPageView(name);
    }

    /// <summary>
    /// A SettingsPage instance reports a page view named "SettingsPage".
    /// </summary>
    public static void TrackPageView(this System.Windows.UIElement page)
    {
        Tracker.TrackPageView(page.GetType().Name);
    }

    /// <summary>
    /// Sends queued telemetry now instead of waiting for the channel's own schedule.
    /// </summary>
    public static void Push()
    {
        Tracker.Flush();
    }
}
