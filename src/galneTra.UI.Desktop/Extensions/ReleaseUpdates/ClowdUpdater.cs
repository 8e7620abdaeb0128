/*
 * Connects the WPF app to Squirrel updates. HandleSquirrel sends Squirrel's install, update,
 * obsolete, uninstall and every-run hooks to shortcut, registry, toast and telemetry work.
 * WatchForUpdate starts a loop that calls Update on a timer and, when a release has been applied,
 * asks the user to restart through Restart. Update holds an async lock and keeps the applied
 * ReleaseEntry in a static field, so later calls return it without contacting the server.
 * CheckForUpdate, ShouldUpdate and InstalledVersions only read update state; progress values from
 * updating go out through Observer.
 */
using System.Diagnostics;
using System.Reactive.Subjects;
using System.Reflection;
using System.Windows.Threading;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.Platform.WPF.Shared.Server;
using galneTra.Platform.WPF.Shared.Telemetry;
using Squirrel;


namespace galneTra.UI.Desktop.Extensions.ReleaseUpdates;

public static class ClowdUpdater
{
    /// <summary>
    /// Supplies IsUwp and UpdateFrequencyMnt; both public entry points and ShouldUpdate do nothing
    /// under a debugger or when IsUwp is set.
    /// </summary>
    private static readonly UpdateSetting _updateSetting = new();

    /// <summary>
    /// Makes overlapping Update calls run one after another, so the timer loop and any other caller
    /// cannot apply updates at the same time.
    /// </summary>
    private static readonly AsyncLock _updateLock = new();
    private static readonly ChunkedDownloader _downloader = new();

    /// <summary>
    /// Set by the first Update call that applies a release; after that, every Update call returns
    /// it straight away.
    /// </summary>
    private static ReleaseEntry _releaseEntry;
    /// <summary>
    /// The last FutureReleaseEntry seen by CheckForUpdate; ShouldUpdate treats any non-null value
    /// as a pending update.
    /// </summary>
    private static ReleaseEntry _futureReleaseEntry;

    /// <summary>
    /// Static fields are initialized in the order they are written, so _downloader must stay
    /// declared above this line or null would be passed in.
    /// </summary>
    private static readonly UpdateManager _updateManager =
        new(UpdateSetting.UpdateUrl, null, null, _downloader);

    private static Thread _thread;
    /// <summary>
    /// Gets progress values from UpdateApp and FullInstall on whatever thread runs the update.
    /// </summary>
    internal static readonly Subject<int> Observer = new();

    public static void HandleSquirrel(this App app)
    {
        if (Debugger.IsAttached || _updateSetting.IsUwp)
        {
            return;
        }

        HandleEvents();
    }

    public static void WatchForUpdate(this App app)
    {
        if (Debugger.IsAttached || _updateSetting.IsUwp)
        {
            return;
        }

        Start(CancellationToken.None);
    }

    private static void HandleEvents()
    {
        try
        {
            // Each hook catches its own exceptions, so a failure in one step, such as creating a
            // shortcut, skips the rest of that hook without stopping startup.
            SquirrelAwareApp.HandleEvents(onInitialInstall: (version, tool) =>
            {
                try
                {
                    tool.CreateShortcutForThisExe(ShortcutLocation.Desktop | ShortcutLocation.StartMenu);
                    tool.CreateUninstallerRegistryEntry();
                    Tracky.TrackSucess("onInitialInstall", version.ToString());
                }
                catch
                {
                }
            }, onAppUpdate: (version, tool) =>
                {
                    try
                    {
                        tool.CreateShortcutForThisExe(
                            ShortcutLocation.Desktop | ShortcutLocation.StartMenu);
                        // Uses the dispatcher of the thread that runs the hook.
                        Dispatcher.CurrentDispatcher.InvokeAsync(() =>
                            App.ShowToast(
                                string.Format(Lang.galneTra_updated_to_version__0__successfully_,
                                    _updateManager.CurrentlyInstalledVersion()?.Version)));
                        Tracky.TrackSucess("onAppUpdate", version.ToString());
                    }
                    catch
                    {
                    }
                },
                onAppObsoleted: (version, tool) => Restart(),
                onAppUninstall: (version, tool) =>
                {
                    try
                    {
                        Tracky.TrackSucess("onAppUninstall", _updateManager.ToString());
                        // Telemetry and logs are pushed before the registry entry is removed,
                        // while the app is being uninstalled.
                        Tracky.Push();
                        Loggy.Push();
                        _updateManager.RemoveUninstallerRegistryEntry();
                    }
                    catch
                    {
                    }
                }, onEveryRun: (version, tool, firstRun) =>
                {
                    try
                    {
                        tool.CreateShortcutForThisExe(ShortcutLocation.Desktop | ShortcutLocation.StartMenu);
                        Tracky.TrackSucess("onRun", version.ToString());
                    }
                    catch
                    {
                    }
                });
        }
        catch (Exception e)
        {
            Loggy.Fatal(e);
        }
    }

    private static void Start(CancellationToken token)
    {
        // The async lambda is run as the thread's start delegate, so after the first await the
        // loop carries on in task continuations instead of on this thread.
        _thread = new Thread(async () =>
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    var entry = await Update(token);

                    if (entry is not null)
                    {
                        // Update keeps returning the stored entry, so the restart prompt comes
                        // back on every pass, for example every 60 minutes if UpdateFrequencyMnt
                        // is 60, until the app restarts.
                        Restart(entry);
                    }
                }
                finally
                {
                    try
                    {
                        // The wait sits in finally so the loop pauses even when Update throws;
                        // cancelling the token throws here, the exception is swallowed, and the
                        // while condition then ends the loop.
                        await Task.Delay(TimeSpan.FromMinutes(_updateSetting.UpdateFrequencyMnt), token);
                    }
                    catch
                    {
                    }
                }
            }
        });

        _thread.IsBackground = true;
        _thread.Priority = ThreadPriority.Lowest;
        _thread.Start();
    }

    public static async Task<ReleaseEntry> CheckForUpdate(CancellationToken token)
    {
        try
        {
            return await Task.Run(async () =>
            {
                var info = await _updateManager.CheckForUpdate(false);

                // If installed is 1.2.0 and future is 1.3.0, this branch is taken; if future is
                // null, the lifted comparison is false, so the branch runs only when no installed
                // version is known.
                if (info.CurrentlyInstalledVersion is null ||
                    info.CurrentlyInstalledVersion.Version < info.FutureReleaseEntry?.Version)
                {
                    // The assignment runs first, so the field is overwritten even with null; in
                    // that case the result falls back to the lowest-version entry in
                    // ReleasesToApply, then to _releaseEntry.
                    return (_futureReleaseEntry = info.FutureReleaseEntry)
                           ?? _futureReleaseEntry ?? info.ReleasesToApply
                               .OrderBy(e => e.Version).FirstOrDefault()
                           ?? _releaseEntry;
                }

                return _futureReleaseEntry;
            }, token);
        }
        catch (Exception e)
        {
            Loggy.Log(e);
        }

        // After an error or cancellation, returns the entry found by the last check.
        return _futureReleaseEntry;
    }

    public static async Task<ReleaseEntry> Update(CancellationToken token)
    {
        // Disposing at the end of the method releases the lock on every return path, including the
        // early return and the catch.
        await using var locked = await _updateLock.LockAsync(token);

        try
        {
            if (_releaseEntry is not null)
            {
                return _releaseEntry;
            }

            Loggy.Info(nameof(ClowdUpdater), "Checking for update",
                (nameof(System.Windows.Application), Assembly.GetExecutingAssembly().FullName!));
            // A null result means nothing was applied and is logged as up to date.
            _releaseEntry = await _updateManager.UpdateApp(e => Observer.OnNext(e));

            if (_releaseEntry is not null)
            {
                Tracky.TrackEvent<string>(nameof(ClowdUpdater), nameof(ClowdUpdater),
                    (nameof(_releaseEntry.Version), _releaseEntry.Version.ToString()));
                return _releaseEntry;
            }

            Loggy.Info(nameof(ClowdUpdater), "Up to Date",
                (nameof(_updateManager.CurrentlyInstalledVersion), _updateManager.CurrentlyInstalledVersion()
                    ?.Version?.ToString()!));
        }
        catch (Exception e)
        {
            Loggy.Log(e);

            try // Fall back to a full install from the update URL
            {
                // Stops only when a debugger is attached.
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                // A separate manager with the same URL and downloader, disposed when this block
                // ends.
                using var updater = new UpdateManager(UpdateSetting.UpdateUrl, null, null, _downloader);
                await updater.FullInstall(true, i => Observer.OnNext(i));
            }

            catch
            {
            }
        }

        // Null covers both up to date and failed, even if the fallback install succeeded.
        return null;
    }

    /// <summary>
    /// With an entry, asks the user on the UI thread and restarts only if they confirm. With no
    /// entry, it restarts at once.
    /// </summary>
    public static void Restart(ReleaseEntry? releaseEntry = null)
    {
        if (releaseEntry is not null)
        {
            Tracky.TrackSucess("Restart Application To Apply Updates",
                releaseEntry.Version.ToString());

            // Goes through the application dispatcher because the caller is usually the update
            // loop, not the UI thread.
            System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
                App.Ask(
                    string.Format(
                        Lang.New_updates_are_available__0_Restart_galneTra_to_apply_updates_,
                        Environment.NewLine), $"{Lang.AppName} v{releaseEntry.Version}",
                    Lang.Restart.ToUpper(),
                    () =>
                    {
                        Loggy.Info(nameof(ClowdUpdater), "Restart Application To Apply Updates");
                        ReleaseUpdates.ClowdUpdater.Restart();
                    }));
            return;
        }

        UpdateManager.RestartApp("galneTra.exe");
    }

    public static bool ShouldUpdate()
    {
        try
        {
            if (Debugger.IsAttached || _updateSetting.IsUwp)
            {
                return false;
            }

            if (_futureReleaseEntry is not null)
            {
                return true;
            }

            // Compares against the running assembly's version, not the version Squirrel reports.
            var currentVersion = new SemanticVersion(Assembly.GetExecutingAssembly().GetName().Version!);

            // Running 1.2.0 with folders app-1.2.0 and app-1.3.0 leaves 1.3.0, so the method
            // returns true.
            var versions = InstalledVersions().Where(e => e > currentVersion).ToList();

            if (versions.Any())
            {
                return true;
            }
        }
        catch (Exception e)
        {
            Loggy.Log(e);
        }

        return false;
    }

    public static IEnumerable<SemanticVersion> InstalledVersions()
    {
        try
        {
            var appDir = _updateManager.AppDirectory;

            if (appDir is null)
            {
                return Enumerable.Empty<SemanticVersion>();
            }

            // For a path ending in app-1.3.0, the first segment that starts with "app-" gives
            // "1.3.0" after Substring(4). The query is lazy, so parsing happens only when the
            // caller enumerates it, outside this try.
            return Directory.GetDirectories(appDir, "app-*")
                .Select(e => e.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                    .FirstOrDefault(x => x.StartsWith("app-", StringComparison.OrdinalIgnoreCase))?.Substring(4))
                .Where(e => e is not null)
                .Select(SemanticVersion.Parse).OrderDescending();
        }
        catch (Exception e)
        {
            Loggy.Log(e);
            return Enumerable.Empty<SemanticVersion>();
        }
    }
}
