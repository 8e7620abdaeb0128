/*
 * Usage-tracking contract. It sets an API key, with an optional user agent, and an identity. It
 * records events, metrics, page views, clicks, errors, successes, failures, entity changes and app
 * start and close. Most calls take optional key-value properties, and a Flush call completes the
 * set.
 */
namespace galneTra.Platform.WPF.Shared.Telemetry;

using System;

internal interface ITracky
{
    void Flush();

    void SetIdentity(string id, params (string Key, string Value)[] valueTuples);

    void SetKey(string apiKey, string? userAgent = null);

    void TrackEvent(string eventName, params (string Key, string Value)[] properties);

    void TrackMetric(string metricName, double value, params (string Key, string Value)[] properties);

    void TrackUxError(Exception exception);

    void TrackPageView(string pageName, params (string Key, string Value)[] properties);

    void TrackClick(string view, string eventName, params (string Key, string Value)[] properties);

    void TrackSuccess(string entity, string message);

    void TrackFailure(string entity, string message);

    void TrackCreated(string entity, params (string Key, string Value)[] proprietes);

    void TrackEdited(string entity, params (string Key, string Value)[] proprietes);

    void TrackDeleted(string entity, params (string Key, string Value)[] proprietes);

    void TrackAppStart();

    void TrackAppClose();
}
