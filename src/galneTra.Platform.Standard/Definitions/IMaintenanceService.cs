namespace galneTra.Platform.Standard.Definitions;

using galneTra.Platform.Standard.Models;

/// <summary>
/// Callers gate writes and long work on these flags; EnterReadOnly, EnterBusy and
/// EnterDataMigration return a handle whose disposal ends that state, so always dispose it.
/// </summary>
public interface IMaintenanceService
{
    bool IsReadOnly { get; }
    bool IsStopping { get; }
    bool IsBusy { get; }

    Task Stop();

    Task Restart();

    Task Reset();
    Task ThrowIfStopping();

    /// <summary>
    /// waits until system readonly and not stopping
    /// </summary>
    /// <remarks>
    /// important to ensure atomic operations during startup
    /// </remarks>
    Task WaitStartup(
        TimeSpan? afterStartupDelay = null, TimeSpan? maxWaitTime = null);

    /// <summary>
    /// The Error is what callers see while the system is read-only.
    /// </summary>
    Task<IAsyncDisposable> EnterReadOnly(
        Error error, CancellationToken token);

    Task<IAsyncDisposable> EnterBusy(
        Error error, CancellationToken token);

    Task<IAsyncDisposable> EnterDataMigration(
        CancellationToken token);
}
