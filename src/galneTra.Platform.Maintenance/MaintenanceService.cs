/*
 * Tracks maintenance state: a read-only flag, a stopping flag taken from the host lifetime, and a
 * busy list of errors with release handles. That list lives in static collections under one lock,
 * so every instance shares it. Construction starts busy with the data-migration error, and
 * WaitStartup polls until busy clears.
 */
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Definitions;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System.Diagnostics;
using Humanizer;

namespace galneTra.Platform.Maintenance;

internal class MaintenanceService : IMaintenanceService
{
    private readonly IHostApplicationLifetime _appLifetime;
    private readonly IHostLifetime _hostLifetime;
    private readonly ILogger<MaintenanceService> _logger;
    /// <summary>
    /// Newest error first; Error reads the head, and IsBusy is true while any entry remains.
    /// </summary>
    private static readonly LinkedList<Error> _errors = new();
    /// <summary>
    /// Pairs each busy error with its handle, so a repeated EnterBusy for an equal error gets the
    /// existing handle instead of adding a second entry.
    /// </summary>
    private static readonly HashSet<(Error Error, Disposable Dispose)> _disposables = new();
    private static readonly object _lock = new();
    private static readonly Error _dbMigrationError = new()
    {
        Title = Lang.Data_Migration,
        Detail = Lang.Data_migration_is_in_progress__please_wait
    };


    public MaintenanceService(
        IHostLifetime hostLifetime,
        IHostApplicationLifetime appLifetime, 
        ILogger<MaintenanceService> logger)
    {
        _hostLifetime = hostLifetime;
        _appLifetime = appLifetime;
        _logger = logger;
        // The returned handle is not kept here; a later EnterDataMigration finds this entry and
        // returns the same handle, and disposing it ends the startup busy state.
        EnterBusy(_dbMigrationError, CancellationToken.None);
    }

    public Error? Error { get { lock (_lock) { return _errors.FirstOrDefault(); } } }
    
    public bool IsReadOnly { get; private set; }

    public bool IsBusy { get { lock (_lock) { return _errors.Any(); } } }

    public bool IsStopping => _appLifetime.ApplicationStopping.IsCancellationRequested;

    public Task Stop()
    {
        _appLifetime.StopApplication();
        return Task.CompletedTask;
    }

    public Task Restart()
    {
        throw new NotSupportedException();
    }

    public Task Reset()
    {
        // Drops all busy errors and their handles at once, so IsBusy turns false immediately.
        IsReadOnly = false;
        lock (_lock)
        {
            _errors.Clear();
            _disposables.Clear();
        }
        return Task.CompletedTask;
    }

    public Task ThrowIfStopping()
    {
        if (IsStopping)
        {
            throw new OperationCanceledException("Application is stopping");
        }
        return Task.CompletedTask;
    }

    public async Task WaitStartup(
        TimeSpan? afterStartupDelay = default,
        TimeSpan? maxWaitTime = default)
    {
        try
        {
            if (!IsBusy)
            {
                return;
            }

            // Five minutes by default; linking with ApplicationStopping ends the wait on either
            // the timeout or shutdown.
            using var waitCancellation = new CancellationTokenSource(maxWaitTime ?? TimeSpan.FromMinutes(5));
            using var cancellation = CancellationTokenSource
                .CreateLinkedTokenSource(waitCancellation.Token, _appLifetime.ApplicationStopping);

            var token = cancellation.Token;
            if (token.IsCancellationRequested)
            {
                return;
            }

            await Task.Yield();
            // Blocks until the host reports started, or the linked token fires, before polling
            // begins.
            using (var started = CancellationTokenSource.CreateLinkedTokenSource(token, _appLifetime.ApplicationStarted))
                await Task.Delay(Timeout.Infinite, started.Token).NoThrow();

            var stopWatch = Stopwatch.StartNew();
            // Polls once a second, logging the current busy error's title and the time waited so
            // far.
            while (IsBusy && !token.IsCancellationRequested)
            {
                _logger.LogInformation(
                    $"{nameof(WaitStartup)}: Waiting for '{Error?.Title ?? "startup"}' since " +
                    $"{stopWatch.Elapsed.Humanize()}");
                await Task.Delay(1000, token).NoThrow();
            }

            // Also logged when the loop ended by timeout or shutdown, while the busy state may
            // still be set.
            _logger.LogWarning(
                $"{nameof(WaitStartup)}: '{Error?.Title ?? "startup"}' took " +
                $"{stopWatch.Elapsed.Humanize()}");

            stopWatch.Stop();
            await Task.Delay(afterStartupDelay ?? TimeSpan.Zero, token).NoThrow();
        }
        catch (Exception e)
        {
            _logger.LogError(e, "{Method} failed with {Message}", nameof(WaitStartup), e.Message);
            throw;
        }
    }

    public async Task<IAsyncDisposable> EnterReadOnly(Error error, CancellationToken token)
    {
        IsReadOnly = true;
        return new Disposable(() => IsReadOnly = false, token);
    }

    public async Task<IAsyncDisposable> EnterBusy(Error error, CancellationToken token)
    {
        lock (_lock)
        {
            // No match yields a default tuple whose Dispose is null, which falls through to
            // creating a new entry.
            var existing = _disposables.FirstOrDefault(e => e.Error.Equals(error));
            if (existing.Dispose is { })
            {
                return existing.Dispose;
            }

            var disposable = new Disposable(() =>
            {
                try
                {
                    lock (_lock)
                    {
                        _errors.Remove(error);
                        _disposables.RemoveWhere(d => Equals(d.Error, error));
                    }
                }
                catch
                {
                }
            }, token);
            // Inserted at the front, so Error reports the most recently entered busy state.
            _errors.AddFirst(error);
            _disposables.Add((error, disposable));
            return disposable;
        }
    }

    public async Task<IAsyncDisposable> EnterDataMigration(CancellationToken token)
    {
        // Uses the same error instance as the constructor, so it returns the startup handle while
        // that entry exists.
        return await EnterBusy(_dbMigrationError, token);
    }
    
}
