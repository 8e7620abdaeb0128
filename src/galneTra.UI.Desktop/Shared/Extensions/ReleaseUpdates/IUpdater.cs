using System;
using System.Threading;
using System.Threading.Tasks;
using Velopack;

namespace galneTra.UI.Desktop.Shared.Extensions.ReleaseUpdates;

/// <summary>
/// Contract for checking, downloading and applying app updates through Velopack.
/// </summary>
public interface IUpdater {

    /// <summary>Emits progress of the update from 0 to 100.</summary>
    IObservable<int> ProgressObservable {
        // Values run from 0 to 100 as the update progresses.
        get;
    }

    /// <summary>Checks for updates. returns true if there is an update.</summary>
    Task<bool> CheckForUpdateAsync(CancellationToken token);
#pragma warning disable CS1591
    /// <summary>
    /// True when the update completed; the token defaults to none, so callers may omit it.
    /// </summary>
    Task<bool> UpdateAsync(CancellationToken token = default);
#pragma warning restore CS1591
    /// <summary>Restart the app after update is applied.</summary>
    void Restart();

    /// <summary>Check if app should update. returns true if there is a cached update already
    /// waiting to be applied. This should be called at startup of app.
    /// </summary>
    bool ShouldUpdate();

    /// <summary>Handles app lifecycle events such as installing, updating, uninstalling from OS.</summary>
    void HandleLifecycleEvents();

    /// <summary>Starts watching for updates, this will be called in the background. Do not: run synchronously</summary>
    void StartBackgroundUpdateWatch(CancellationToken token);
}
