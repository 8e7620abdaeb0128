/*
 * A sign-in control that is also its own view model: it binds its own properties to the email,
 * password and error fields, hides the main window's button panel, and logs out any current
 * session once it has loaded. Choosing a server saves it to the app settings and restarts the
 * host. Each change of server starts a background reachability check, which recolours the server
 * badge and, for the local server, tries to start the host service. The server list starts with
 * this machine and gains servers reported by the beacon client whenever the control gets focus.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Platform.Beacon;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.Platform.WPF.Shared.Server;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.Portal.Standard;
using galneTra.UI.Desktop.Views.Accounts;
using Humanizer;
using ReactiveUI;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace galneTra.UI.Desktop.Views.Main;

[ObservableObject]
public partial class LoginView : UserControl, IViewFor, IActivatableView
{
    [ObservableProperty]
    private string _email;

    [ObservableProperty]
    private string _password;

    [ObservableProperty]
    private string _statusText;

    [ObservableProperty]
    private bool _statusTextVisible;

    private bool _isUpdatingServerStatus;
    private readonly object _serverStatusLock = new();
    private bool _isServerReachable;

    /// <summary>
    /// True only while the saved server URI equals the cloud SDK URI. The setter ignores writes, so
    /// the value follows SelectedServer, which raises this property's change notice.
    /// </summary>
    public bool IsCloud
    {
        get => App.Settings.ServerUri == SdkSetting.Uri;
        set
        {
        }
    }

    public Uri SelectedServer
    {
        get => App.Settings.ServerUri;
        set
        {
            // Re-selecting the current server does nothing, so the host restarts only on a real
            // change.
            if (App.Settings.ServerUri != value)
            {
                App.Settings.ServerUri = value;
                OnPropertyChanged(nameof(SelectedServer));
                OnPropertyChanged(nameof(IsCloud));

                App.RestartHost();
            }
        }
    }

    /// <summary>
    /// Holds display name and URI pairs, with this machine always as the first seed entry.
    /// UpdateServerList adds servers found by the beacon client.
    /// </summary>
    public ObservableCollection<KeyValuePair<string, Uri>> Servers { get; set; } =
    [
        new(Lang.This_Machine, UpdateSetting.LocalServerUri)
    ];

    /// <summary>
    /// The view is its own view model, so the ReactiveUI Bind calls below use this instance on both
    /// sides.
    /// </summary>
    object IViewFor.ViewModel
    {
        get => this;
        set
        {
        }
    }

    public LoginView()
    {
        InitializeComponent();
        this.TrackPageView();
        DataContext = this;

        // Queued on the dispatcher, so it runs after construction finishes. If the main window is
        // not a MainWindow, nothing in this block runs, but the subscription below is still made.
        Dispatcher.InvokeAsync(() =>
        {
            if (Application.Current.MainWindow is not MainWindow c)
                return;

            c._buttons_panel.Visibility = Visibility.Hidden;

            this.Bind(this, e => e.Email, v => v._email_box.Text);
            this.Bind(this, e => e.Password, v => v._password_box.Password);
            this.OneWayBind(this, e => e.StatusText, v => v._error_label.Text);

            Keyboard.Focus(_email_box);
            EnsureAnyAccount();

            UpdateServerStatus();

            UpdateServerList();
            // The list is scanned again on every focus, because servers may appear after the
            // control loads.
            GotFocus += (_, _) => UpdateServerList();

            App.LogOut();
        });
        
        // WhenAnyValue also emits the current value when subscribed, so a status check starts here
        // as well as in the queued block above.
        this.WhenAnyValue(e => e.SelectedServer)
            .Subscribe(_ =>
            {
                UpdateServerStatus();
            });
    }

    private async void Login_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        // The email is trimmed but the password is not. An empty email moves focus to the email
        // box before the password is checked.
        if (_email_box.Text.Trim().IsEmpty())
            Keyboard.Focus(_email_box);

        else if (_password_box.Password.IsEmpty())
            Keyboard.Focus(_password_box);
        else await Authenticate(_email_box.Text.Trim(), _password_box.Password);
    }

    private void Toggle_server_connection_OnClick(object sender, RoutedEventArgs a)
    {
        // Both rows start at height 0 in the markup. A visible server row is collapsed together
        // with its spacer; otherwise it is shown with a 20-unit spacer.
        if (_server_row.ActualHeight > 0)
        {
            _server_row.Height = new GridLength(0);
            _server_row_2.Height = new GridLength(0);
        }
        else
        {
            _server_row.Height = GridLength.Auto;
            _server_row_2.Height = new GridLength(20);
        }
    }

    private async Task ShowFirstAccountForm()
    {
        var message = (Lang.To_secure_your_data_ + Lang.Create_your_first_account).Humanize()
                      + Environment.NewLine + Lang.All_your_data_is_saved_on_this_computer;

        // The completion callback reads the new account from the settings. If that account is
        // null, both tracked values become null instead of throwing.
        await App.ShowForm(new AddAccount(default(Id), message, false, true), _ =>
        {
            this.TrackEvent("FirstAccount",
                ("Email", ((CreateAccountForm)App.Settings.Account)?.Email),
                ("AccountName", ((CreateAccountForm)App.Settings.Account)?.Email));
        }, false, false);
    }

    private void ContractUs_OnClick(object sender, RoutedEventArgs e)
    {
        // Marks the click as handled so it does not bubble further up the visual tree.
        e.Handled = true;
        App.OpenUrl(new Uri($"mailto:hello@mail.example?subject={Lang.Hello}"));
    }

    private void UpdateServerList()
    {
        var servers = App.GetOrDefault<BeaconClient>().GetServers();
        // The third field of each beacon entry is not used.
        foreach (var (name, uri, _) in servers)
        {
            // A URI already in the list is skipped, so repeated scans add no duplicates.
            if (Servers.Any(e => e.Value == uri)) continue;
            
            // A name clash gets a port suffix. For example, if "Office" is listed and a second
            // "Office" arrives at port 5001, "Office 5001" is inserted at the top. If that
            // suffixed name is also taken, the server is appended under its plain name.
            if (Servers.Any(e => e.Key.Equals(name, StringComparison.OrdinalIgnoreCase))
                && Servers.All(e =>
                    !e.Key.Equals($"{name} {uri.Port}", StringComparison.OrdinalIgnoreCase)))
            {
                Servers.Insert(0, new KeyValuePair<string, Uri>($"{name} {uri.Port}", uri));
            }
            else
            {
                Servers.Add(new KeyValuePair<string, Uri>(name, uri));
            }
        }
    }

    private void UpdateServerStatus()
    {
        // The check runs as a discarded task on the thread pool, so callers never wait for it.
        // While one check is running, later calls return at the flag test.
        _ = Task.Run(async () =>
        {
            lock (_serverStatusLock)
            {
                if (_isUpdatingServerStatus)
                    return;

                _isUpdatingServerStatus = true;
            }

            try
            {
                _isServerReachable = false;
                var reachable = await NetworkHelper.IsReachable(App.Settings.ServerUri);

                if (reachable)
                {
                    _isServerReachable = true;
                    // This code runs off the UI thread, so the badge and icon are updated through
                    // the dispatcher.
                    await Dispatcher.InvokeAsync(()
                        =>
                    {
                        _server_badged.BadgeForeground = Brushes.Green;
                        _server_icon.Kind = MaterialDesignThemes.Wpf.PackIconKind.Server;
                        _server_icon.ToolTip =
                            string.Format(Lang.Server_is_reachable_at__0__, SelectedServer.Authority);
                    });
                }
                else
                {
                    _isServerReachable = false;
                    await Dispatcher.InvokeAsync(()
                        =>
                    {
                        _server_badged.BadgeForeground = Brushes.LightCoral;
                        _server_icon.Kind = MaterialDesignThemes.Wpf.PackIconKind.ServerOff;
                        _server_icon.ToolTip =
                            string.Format(Lang.Server_is_not_reachable_at__0__, SelectedServer.Authority);
                    });
                }

                if (!_isServerReachable)
                {
                    // A null selection counts as the local server. The host service gets one
                    // minute to start, and the extra ten-second wait keeps the flag set so that
                    // checks in that window are skipped.
                    if (SelectedServer == null || SelectedServer == UpdateSetting.LocalServerUri)
                    {
                        var hostService = App.Get<IHostService>();
                        await hostService.Start(TimeSpan.FromMinutes(1));
                        await Task.Delay(10_000);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are only logged, because nothing observes the discarded task.
                Loggy.Log(e);
            }
            finally
            {
                _isUpdatingServerStatus = false;
            }
        });
    }

    private void CloudLogin_OnClick(object sender, RoutedEventArgs e)
    {
        var uri = SdkSetting.Uri;
        // Setting the cloud URI here saves it and restarts the host if it changed, before the
        // browser opens the cloud sign-in page.
        SelectedServer = uri;
        App.OpenUrl(uri, "/auth/login?return_path=/open_cloud");
    }
}
