/*
 * Declares the telemetry contract that callers report through: a property set with Set,
 * exceptions, outcomes of named events, lifecycle stages with no event name, and created, updated,
 * deleted or per-action outcomes for an entity of any type. Every reporting method takes extra
 * properties as a params array of string pairs, so callers may pass none. Only PushEventLogCrash
 * and Flush are asynchronous and accept a cancellation token.
 */
using galneTra.Platform.Standard.Models.Processing;

namespace galneTra.Platform.Telemetry;

public interface ITelemetry
{
    void Set(string propertyName, string propertyValue);
    void Exception(
        Exception exception,
        params (string, string)[] properties);

    void Completed(
            string eventName,
            params (string, string)[] properties);

    void Succeeded(
            string eventName,
            params (string, string)[] properties);

    void Failed(
            string eventName,
            params (string, string)[] properties);

    void TimedOut(
            string eventName,
            params (string, string)[] properties);
    void Starting(
            params (string, string)[] properties);

    void Stopping(
            params (string, string)[] properties);
    void Stopped(
        params (string, string)[] properties);
    void Restarting(
            params (string, string)[] properties);

    void Terminated(
            params (string, string)[] properties);

    void Crashed(
            params (string, string)[] properties);

    void Created<TEntity>(TEntity entity, params (string, string)[] properties);
    void Updated<TEntity>(TEntity entity, params (string, string)[] properties);

    /// <summary>
    /// This overload names only the entity type, for a deletion with no instance at hand.
    /// </summary>
    void Deleted<TEntity>(params (string, string)[] properties);
    void Deleted<TEntity>(TEntity entity, params (string, string)[] properties);

    /// <summary>
    /// The EntityAction argument tells which action on the entity failed, succeeded or timed out.
    /// </summary>
    void Failed<TEntity>(TEntity entity, EntityAction entityAction, params (string, string)[] properties);
    void Succeeded<TEntity>(TEntity entity, EntityAction entityAction, params (string, string)[] properties);
    void TimedOut<TEntity>(TEntity entity, EntityAction entityAction, params (string, string)[] properties);

    Task PushEventLogCrash(CancellationToken cancellationToken = default);
    Task Flush(CancellationToken cancellationToken = default);
}
