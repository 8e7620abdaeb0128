/*
 * Routes the app's release-update calls to one updater, a UWP updater when the update setting
 * reports UWP and a Velopack updater otherwise. Every entry point except Restart and Observer
 * returns early when a debugger is attached. Lifecycle handling, background watching and
 * ShouldUpdate also return early under UWP. The check, update and should-update calls log any
 * exception and return false, so callers get false both when there is nothing to do and when the
 * call fails.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.WPF.Shared.Server;
using NuGet.Versioning;
using Velopack;
using Velopack.Locators;
using Velopack.Sources;

namespace galneTra.UI.Desktop.Shared.Extensions.ReleaseUpdates;
public static class AppUpdater
{
    private static readonly UpdateSetting _updateSetting = new UpdateSetting();

    /// <summary>
    /// The updater is built on the first access to Updater, so the setting is read once and that
    /// choice holds for the rest of the process.
    /// </summary>
    private static readonly Lazy<IUpdater> _updaterLazy = new Lazy<IUpdater>(() =>
    {
        if (!_updateSetting.IsUwp)
            return new VelopackUpdater();
        else
            return new UwpUpdater();

    });

    private static IUpdater Updater => _updaterLazy.Value;

    public static IObservable<int> Observer => Updater.ProgressObservable;

    public static void HandleSquirrel(this App app)
    {
        if (System.Diagnostics.Debugger.IsAttached || _updateSetting.IsUwp)
            return;

        Updater.HandleLifecycleEvents();
    }

    public static void WatchForUpdate(this App a)
    {
        if (System.Diagnostics.Debugger.IsAttached || _updateSetting.IsUwp)
            return;

        Updater.StartBackgroundUpdateWatch(CancellationToken.None);
    }

    /// <summary>
    /// Unlike the lifecycle and watch methods, this does not check IsUwp, so under UWP the call
    /// reaches the UWP updater.
    /// </summary>
    public static async Task<bool> CheckForUpdate(CancellationToken token)
    {
        try
        {
            if (System.Diagnostics.Debugger.IsAttached)
                return false;

            return await Updater.CheckForUpdateAsync(token);
        }
        catch (Exception ex)
        {
            ex.Log();
        }

        return false;
    }

    public static async Task<bool> Update(CancellationToken token)
    {
        try
        {
            if (System.Diagnostics.Debugger.IsAttached)
                return false;

            return await Updater.UpdateAsync(token);
        }
        catch (Exception ex)
        {
            ex.Log();
        }

        return false;
    }

    /// <summary>
    /// Forwards directly, with no debugger or UWP check.
    /// </summary>
    public static void Restart() => Updater.Restart();

    public static bool ShouldUpdate()
    {
        try
        {
            if (System.Diagnostics.Debugger.IsAttached || _updateSetting.IsUwp)
                return false;

            return Updater.ShouldUpdate();
        }
        catch (Exception ex)
        {
            ex.Log();
        }

        return false;
    }
}
