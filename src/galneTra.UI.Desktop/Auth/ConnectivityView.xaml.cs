/*
 * Shows network diagnostics for the chosen server endpoint. Building the server list selects an
 * endpoint, and that endpoint decides which checks appear: server-side checks for the local
 * machine, client-side checks for a remote server. Each check is a DiagnosticItem holding check
 * and fix delegates. Fix delegates may launch an elevated helper executable and then rerun the
 * check. Changing the endpoint saves it to settings, rebuilds the checks, reruns them and restarts
 * the host.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.WPF.Shared.Server;
using galneTra.App.Network.Diagnostics;
using galneTra.App.Network.Discovery;

namespace galneTra.UI.Desktop.Auth;

public partial class ConnectivityView : UserControl, INotifyPropertyChanged
{
    readonly NetworkDiagnosticsService _diagnostics;
    public ObservableCollection<DiagnosticItem> DiagnosticItems { get; } = [];
    public ObservableCollection<ServerEndpoint> Servers { get; } = [];
    /// <summary>
    /// Starts from the saved endpoint, so the setter's Uri comparison has a non-null value to
    /// compare against on first use.
    /// </summary>
    ServerEndpoint serverEndpoint = App.Settings.ServerEndpoint;
    string? subTitle;
    bool isBusy;

    /// <summary>
    /// InitializeComponent must run first because the check runner disables _run_all_checks_button.
    /// _diagnostics is assigned before UpdateServerList because an endpoint change there rebuilds
    /// the items and immediately runs checks that use it.
    /// </summary>
    public ConnectivityView()
    {
        InitializeComponent();
        this.TrackPageView();
        DataContext = this;
        _diagnostics = App.Get<NetworkDiagnosticsService>();
        UpdateServerList();
        AddDiagnosticItems();
    }

    /// <summary>
    /// Merges the local machine entry and any beacon-discovered servers into Servers, matching
    /// entries by Uri so repeated calls add no duplicates. Failures are logged rather than thrown.
    /// </summary>
    void UpdateServerList()
    {
        try
        {
            if (Servers.All(e => e.Uri != App.Settings.LocalServerUri))
            {
                Servers.Add(new ServerEndpoint(R.This_Machine, App.Settings.LocalServerUri));
            }

            // When no BeaconClient is registered, the loop runs over an empty list. The third
            // tuple element is ignored.
            foreach (var (name, uri, _) in App.GetOrDefault<BeaconClient>()?.GetServers() ?? [])
            {
                if (Servers.Any(e => e.Uri == uri))
                {
                    continue;
                }

                // Disambiguates a name clash by adding the port. Example: with "Lab" already
                // listed at port 5000, a discovered "Lab" at 5001 is inserted at the top as "Lab
                // 5001". If "Lab 5001" is already taken, the server is appended under the plain
                // name "Lab".
                if (Servers.Any(e => e.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    && !Servers.Any(e => e.Name.Equals($"{name} {uri.Port}", StringComparison.OrdinalIgnoreCase)))
                {
                    Servers.Insert(0, new ((string)$"{name} {uri.Port}", uri));
                    continue;
                }

                Servers.Add(new ServerEndpoint(name, uri));
            }

            // Prefers the list entry equal to the saved endpoint so the selector binds to an item
            // in Servers. Going through the property setter rebuilds the checks only when the Uri
            // actually differs.
            ServerEndpoint = Servers.FirstOrDefault(s => s == App.Settings.ServerEndpoint) ?? App.Settings.ServerEndpoint;
            OnPropertyChanged(nameof(ServerEndpoint));
        }
        catch (Exception ex)
        {
            ex.Log();
        }
    }

    /// <summary>
    /// Rebuilds DiagnosticItems for the current endpoint and then starts a full check run. The
    /// delegates read ServerEndpoint when they execute, not when they are created.
    /// </summary>
    void AddDiagnosticItems()
    {
        if (ServerEndpoint is null)
        {
            return;
        }

        SubTitle = ServerEndpoint.IsLocal
            ? R.Server_Mode_Diagnostics
            : string.Format(R.Client_Mode_Diagnostics_Target, ServerEndpoint.Uri.Host, ServerEndpoint.Uri.Port);

        DiagnosticItems.Clear();
        // The disk check runs in both modes, and its fix only repeats the check with the same 100
        // MB minimum.
        DiagnosticItems.Add(new()
        {
            Name = R.Disk_Space,
            Message = R.Not_Checked_Yet,
            CheckAction = async () => await Task.FromResult(CheckDiskSpace(100)),
            FixAction = async () => await Task.FromResult(CheckDiskSpace(100))
        });

        if (ServerEndpoint.IsLocal)
        {
            DiagnosticItems.Add(new()
            {
                Name = R.Firewall_Rule,
                Message = R.Not_Checked_Yet,
                CheckAction = async () => _diagnostics.CheckServerFirewall(ServerEndpoint.Uri.Port),
                FixAction = async () =>
                {
                    await LaunchFixer("--create-firewall-in");
                    return _diagnostics.CheckServerFirewall(ServerEndpoint.Uri.Port);
                }
            });

            // No fixer argument is used here; the fix action reruns the binding check.
            DiagnosticItems.Add(new()
            {
                Name = R.Server_Binding,
                Message = R.Not_Checked_Yet,
                CheckAction = async () => _diagnostics.CheckServerBinding(ServerEndpoint.Uri.Port),
                FixAction = async () =>
                {
                    return await Task.FromResult(_diagnostics.CheckServerBinding(ServerEndpoint.Uri.Port));
                }
            });

            DiagnosticItems.Add(new()
            {
                Name = R.Namespace_Reservation,
                Message = R.Not_Checked_Yet,
                CheckAction = async () => _diagnostics.CheckNamespaceReservation(ServerEndpoint.Uri.Port),
                FixAction = async () =>
                {
                    await LaunchFixer("--configure-namespace-reservation");
                    return _diagnostics.CheckNamespaceReservation(ServerEndpoint.Uri.Port);
                }
            });

            DiagnosticItems.Add(new()
            {
                Name = R.Port_Mapping,
                Message = R.Not_Checked_Yet,
                CheckAction = async () => await _diagnostics.CheckPortMapping(ServerEndpoint.Uri.Port),
                FixAction = async () =>
                {
                    await LaunchFixer("--create-port-mapping");
                    return await _diagnostics.CheckPortMapping(ServerEndpoint.Uri.Port);
                }
            });
        }
        else
        {
            // The connectivity fix launches the helper with the same outbound-firewall argument as
            // the outbound firewall item below.
            DiagnosticItems.Add(new()
            {
                Name = R.Server_Connectivity,
                Message = R.Not_Checked_Yet,
                CheckAction = async () => await _diagnostics.CheckPortConnectivity(ServerEndpoint.Uri),
                FixAction = async () =>
                {
                    await LaunchFixer("--create-firewall-out");
                    return await _diagnostics.CheckPortConnectivity(ServerEndpoint.Uri);
                }
            });

            DiagnosticItems.Add(new()
            {
                Name = R.DNS_Resolution,
                Message = R.Not_Checked_Yet,
                CheckAction = async () => await _diagnostics.CheckDnsResolution(ServerEndpoint.Uri),
                FixAction = async () => await _diagnostics.CheckDnsResolution(ServerEndpoint.Uri)
            });

            DiagnosticItems.Add(new()
            {
                Name = R.Network_Location,
                Message = R.Not_Checked_Yet,
                CheckAction = async () => _diagnostics.CheckNetworkLocation(ServerEndpoint.Uri),
                FixAction = async () => await Task.FromResult(_diagnostics.CheckNetworkLocation(ServerEndpoint.Uri))
            });

            DiagnosticItems.Add(new()
            {
                Name = R.Proxy_Settings,
                Message = R.Not_Checked_Yet,
                CheckAction = async () => _diagnostics.CheckProxySettings(),
                FixAction = async () =>
                {
                    await LaunchFixer("--disable-proxy");
                    return await Task.FromResult(_diagnostics.CheckProxySettings());
                }
            });

            DiagnosticItems.Add(new()
            {
                Name = R.Outbound_Firewall,
                Message = R.Not_Checked_Yet,
                CheckAction = async () => _diagnostics.CheckOutboundFirewall(ServerEndpoint.Uri),
                FixAction = async () =>
                {
                    await LaunchFixer("--create-firewall-out");
                    return await Task.FromResult(_diagnostics.CheckOutboundFirewall(ServerEndpoint.Uri));
                }
            });
        }

        // Sender and event arguments are unused by the handler. The call is async void, so it
        // returns at the first await and the checks finish in the background.
        Checks_OnClick(null!, null!);
    }

    /// <summary>
    /// Runs the checks one after another over a snapshot, so the list can be rebuilt during an
    /// await without breaking enumeration. The button is re-enabled in finally even if a check
    /// throws.
    /// </summary>
    async void Checks_OnClick(object o, RoutedEventArgs __)
    {
        this.TrackClick();
        IsBusy = true;
        _run_all_checks_button.IsEnabled = false;

        try
        {
            foreach (var item in DiagnosticItems.ToList())
            {
                await item.CheckAsync();
            }
        }
        finally
        {
            IsBusy = false;
            _run_all_checks_button.IsEnabled = true;
        }
    }

    /// <summary>
    /// The clicked button's DataContext is the row's DiagnosticItem. FixAsync does not catch
    /// errors, so failures are logged here and shown on that item as Fail.
    /// </summary>
    async void Fix_OnClick(object sender, RoutedEventArgs e)
    {
        if (sender is not Button { DataContext: DiagnosticItem item })
        {
            return;
        }

        IsBusy = true;
        try
        {
            await item.FixAsync();
        }
        catch (Exception ex)
        {
            ex.Log();
            item.Status = DiagnosticStatus.Fail;
            item.Message = string.Format(R.Error_Message, ex.Message);
        }
        finally
        {
            IsBusy = false;
        }
    }

    public string? SubTitle
    {
        get => subTitle;
        set
        {
            subTitle = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Notifications are raised before the early return so the bindings refresh even when the same
    /// Uri is chosen again. A different Uri persists the setting, rebuilds and reruns the checks,
    /// and restarts the host.
    /// </summary>
    public ServerEndpoint? ServerEndpoint
    {
        get => serverEndpoint;
        set
        {
            OnPropertyChanged();
            OnPropertyChanged(nameof(IsBusy));

            if (serverEndpoint.Uri == value.Uri)
            {
                return;
            }

            serverEndpoint = App.Settings.ServerEndpoint = value;
            AddDiagnosticItems();
            App.RestartHost();
        }
    }

    /// <summary>
    /// IsNotBusy is derived from this value, so its change is raised alongside.
    /// </summary>
    public bool IsBusy
    {
        get => isBusy;
        set
        {
            isBusy = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(IsNotBusy));
        }
    }

    public bool IsNotBusy => !IsBusy;

    /// <summary>
    /// Frees space is measured on the drive holding the application directory, falling back to C:\
    /// when no root is found. Integer division rounds down: 157,286,400 bytes gives 150 MB, which
    /// passes a 100 MB minimum. Errors return a failed result instead of throwing.
    /// </summary>
    static DiagnosticResult CheckDiskSpace(long minimumMb)
    {
        try
        {
            var drive = new DriveInfo(Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory) ?? "C:\\");
            var freeSpaceMb = drive.AvailableFreeSpace / 1024 / 1024;

            return freeSpaceMb >= minimumMb
                ? new() { Passed = true, Message = string.Format(R.Disk_Space_Sufficient, freeSpaceMb) }
                : new() { Passed = false, Message = string.Format(R.Disk_Space_Low, freeSpaceMb, minimumMb) };
        }
        catch (Exception ex)
        {
            return new() { Passed = false, Message = string.Format(R.Disk_Space_Check_Failed, ex.Message) };
        }
    }

    /// <summary>
    /// Returns -1 when the helper is missing, fails to start or throws; 0 when not waiting;
    /// otherwise the helper's exit code. The callers shown ignore this value and rerun their check.
    /// </summary>
    async Task<int> LaunchFixer(string arguments, bool waitForExit = true)
    {
        try
        {
            var fixerPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Network.exe");

            if (!File.Exists(fixerPath))
            {
                await App.ShowError(string.Format(R.App_Diagnostics_Not_Found, fixerPath));
                return -1;
            }

            var fullArguments = $"--uri \"{ServerEndpoint.Uri}\" {arguments}";

            // The runas verb with shell execute asks Windows for elevation. A declined prompt
            // surfaces as an exception, which the catch turns into an error dialog.
            var startInfo = new ProcessStartInfo
            {
                FileName = fixerPath,
                Arguments = fullArguments,
                WorkingDirectory = Path.GetDirectoryName(fixerPath) ?? string.Empty,
                UseShellExecute = true,
                Verb = "runas",
                CreateNoWindow = true
            };

            using var process = Process.Start(startInfo);
            if (process is null)
            {
                return -1;
            }

            if (!waitForExit)
            {
                return 0;
            }

            await process.WaitForExitAsync();
            return process.ExitCode;
        }
        catch (Exception ex)
        {
            await App.ShowError(string.Format(R.Failed_To_Launch_App_Diagnostics, ex.Message));
            return -1;
        }
    }

    #region INotifyPropertyChanged

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// CallerMemberName supplies the calling property's name when none is given.
    /// </summary>
    protected void OnPropertyChanged([CallerMemberName] string? propertyName = null) => PropertyChanged?.Invoke(this, new(propertyName));

    #endregion
}

public partial class DiagnosticItem : ObservableObject
{
    /// <summary>
    /// The CommunityToolkit source generator turns each of these fields into a public property that
    /// raises change notifications, such as Name, Status, Message and IsFixing.
    /// </summary>
    [ObservableProperty] string _name = string.Empty;
    [ObservableProperty] DiagnosticStatus _status;
    [ObservableProperty] string _message = string.Empty;
    [ObservableProperty] bool _isFixing;

    /// <summary>
    /// Both delegates return a DiagnosticResult whose Passed flag maps to Pass or Fail and whose
    /// Message is shown as is.
    /// </summary>
    public Func<Task<DiagnosticResult>>? CheckAction { get; set; }
    public Func<Task<DiagnosticResult>>? FixAction { get; set; }

    /// <summary>
    /// Resets to NotRun with a "checking" message before awaiting so the row shows progress. A
    /// missing action or a thrown exception ends as Fail, so this method does not throw.
    /// </summary>
    public async Task CheckAsync()
    {
        try
        {
            Status = DiagnosticStatus.NotRun;
            Message = R.Checking;

            if (CheckAction is not null)
            {
                var result = await CheckAction();
                Status = result.Passed ? DiagnosticStatus.Pass : DiagnosticStatus.Fail;
                Message = result.Message;
            }
            else
            {
                Status = DiagnosticStatus.Fail;
                Message = R.Check_Not_Implemented;
            }
        }
        catch (Exception ex)
        {
            Status = DiagnosticStatus.Fail;
            Message = string.Format(R.Error_Message, ex.Message);
        }
    }

    /// <summary>
    /// IsFixing stays true for the whole fix and is cleared in finally. Unlike CheckAsync,
    /// exceptions propagate to the caller.
    /// </summary>
    public async Task FixAsync()
    {
        IsFixing = true;
        try
        {
            if (FixAction is not null)
            {
                var result = await FixAction();
                Status = result.Passed ? DiagnosticStatus.Pass : DiagnosticStatus.Fail;
                Message = result.Message;
            }
            else
            {
                Status = DiagnosticStatus.Fail;
                Message = R.Fix_Action_Not_Configured;
            }
        }
        finally
        {IsFixing = false;}
    }
}
