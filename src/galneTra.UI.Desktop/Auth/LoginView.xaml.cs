/*
 * Presents the sign-in form, and the view serves as its own view model. Once it is on screen it
 * signs out any current account, binds the form, prefills the last e-mail and starts a background
 * loop. Every second the loop polls the server endpoint, sets the view mode from the endpoint's
 * state and tries to start a local server that is not live. The login button chooses between the
 * cloud login page, creating a first account or signing in with the form. Dispose cancels the
 * shared token, which ends the polling loop.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.WPF.Shared.Server;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Win32;
using galneTra.Portal.ViewModels.Definitions;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.UI.Desktop.Platform.Accounts;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Middlewares;
using galneTra.App.Sdk.Security;
using Humanizer;
using ReactiveUI;

namespace galneTra.UI.Desktop.Auth;

[ObservableObject]
public partial class LoginView : IViewFor, IActivatableView, IDisposable
{
    /// <summary>
    /// Ensures Dispose cancels and disposes the token source at most once.
    /// </summary>
    private bool _disposed;

    /// <summary>
    /// The attribute generates an observable Email property, which InitializeViewAsync binds
    /// two-way to the e-mail box.
    /// </summary>
    [ObservableProperty]
    private string _email;

    [ObservableProperty]
    private bool _isBusy;

    [ObservableProperty]
    private string _password;

    [ObservableProperty]
    private string _statusText;

    [ObservableProperty]
    private bool _statusTextVisible;

    /// <summary>
    /// Only the polling loop sets this, choosing cloud, create-account or login mode from the
    /// endpoint's state.
    /// </summary>
    [ObservableProperty]
    private LoginViewMode _viewMode;

    public LoginView()
    {
        InitializeComponent();

        WpfLogger.TrackPageView(this);

        // The view is its own data context and, through IViewFor, its own view model, so the
        // generated properties bind straight to its controls.
        DataContext = this;
        // Queued on the dispatcher so that setup runs after the constructor returns, on the UI
        // thread.
        Dispatcher.InvokeAsync(InitializeViewAsync);
    }

    /// <summary>
    /// Read from the settings on each access, so it follows whatever endpoint the settings hold.
    /// </summary>
    public ServerEndpoint ServerEndpoint => App.Settings.ServerEndpoint;

    private async Task InitializeViewAsync()
    {
        // Clearing the current account and the stored web credentials means opening this view
        // signs the user out. Failures here are swallowed so the form still appears.
        try
        {
            if (App.Settings != null)
            {
                App.Settings.Workspace.Account = null;
            }

            WebCredentials.Delete();
        }
        catch
        {
        }

        // Without the main window none of the bindings, focus or polling below is set up.
        if (Application.Current.MainWindow is not MainWindow mw)
        {
            return;
        }

        mw._buttons_panel.Visibility = Visibility.Hidden;

        this.Bind(this, v => v.Email, v => v._email_box.Text);
        this.Bind(this, v => v.Password, v => v._password_box.Password);
        this.OneWayBind(this, v => v.StatusText, v => v._error_label.Text);

        Keyboard.Focus(_email_box);
        // The box is filled only when it is empty, using the last e-mail that Authenticate saved
        // to the registry.
        if (_email_box.Text.IsEmpty())
        {
            _email_box.Text = WindowsRegistry.Read(@"Email", null)!;
        }

        UpdateServerStatus();
        await Task.CompletedTask;
    }

    private async void Login_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        // Order matters: cloud endpoints never use the form, and a ready server with no accounts
        // opens account creation before the fields are checked.
        if (ServerEndpoint.IsCloud)
        {
            App.OpenUrl(SdkSetting.LoginPage);
            return;
        }

        if (ServerEndpoint.IsReady && !ServerEndpoint.HasAnyAccount)
        {
            await CheckAndCreateAccountAsync();
            return;
        }

        // An empty e-mail after trimming, or an empty password, moves focus to that box and does
        // nothing more.
        if (_email_box.Text.Trim().IsEmpty())
        {
            Keyboard.Focus(_email_box);
            return;
        }

        if (_password_box.Password.IsEmpty())
        {
            Keyboard.Focus(_password_box);
            return;
        }

        // Both values are trimmed, so a password with leading or trailing spaces is sent without
        // them.
        await Authenticate(_email_box.Text.Trim(), _password_box.Password.Trim());
    }

    /// <summary>
    /// An empty or null message hides the label; the tooltip falls back to the message. Either way
    /// the busy flag is cleared.
    /// </summary>
    /// <summary>
    /// Signs in on the chosen server; on success the e-mail is remembered and the account's workspace opens, otherwise
    /// the failure is shown under the form.
    /// </summary>
    private async Task Authenticate(string email, string password)
    {
        IsBusy = true;
        // Called with no arguments, it hides any error left from an earlier attempt.
        SetErrorState();
        try
        {
            var account = await App.Get<AccountClient>().Login(email, password);
            // The write comes only after a successful login, so a failed attempt never replaces
            // the remembered e-mail.
            WindowsRegistry.Write(@"Email", email);
            await App.UpdateAccount(email, account.Token);
            IsBusy = false;
        }
        catch (Exception e)
        {
            // The label shows the error's detail, or its message when the detail is null, and the
            // tooltip shows its title.
            var error = MessagingHandler.ToError(e);
            SetErrorState(error.Detail ?? error.Message, error.Title);
        }
    }

    private void SetErrorState(string? message = null, string? tooltip = null)
    {
        if (message.IsEmpty())
        {
            _error_label.Visibility = Visibility.Collapsed;
            _error_label.Text = null;
            _error_label.ToolTip = null;
            IsBusy = false;
            return;
        }

        _error_label.Visibility = Visibility.Visible;
        _error_label.Text = message;
        _error_label.ToolTip = tooltip ?? message;
        IsBusy = false;
    }

    private async Task CheckAndCreateAccountAsync()
    {
        await App.Run(() =>
        {
            // The first two resource strings are joined and humanized before the line break and
            // the third string.
            var msg = (R.To_secure_your_data_ + R.Create_your_first_account).Humanize() + Environment.NewLine +
                                     R.All_your_data_is_saved_on_this_computer;
            return App.ShowForm(new AddAccount(message: msg), async _ => { WpfLogger.TrackEvent(this, "FirstAccount" , ("Email", ((AccountCreateForm)App.Settings.Workspace.Account)?.Email),("AccountName", ((AccountCreateForm)App.Settings.Workspace.Account)?.Email));
                // The polling ended once the server was ready: one more pass reads the new account, so login signs in.
                UpdateServerStatus(); }, false, isDefaultDescription: false);
        });
    }

    private bool _updatingServerStatus;

    private void UpdateServerStatus()
    {
        if (_updatingServerStatus)
        {
            return;
        }
        // Only one polling loop runs at a time; the flag is set before the loop starts and cleared
        // after it ends, so a second call made meanwhile returns at the test above.
        _updatingServerStatus = true;
        // The loop runs on a thread-pool thread, so every change to view state goes through the
        // dispatcher.
        _ = Task.Run(async () =>
        {
            do
            {
                try
                {
                    await ServerEndpoint.UpdateAsync();
                    await Dispatcher.InvokeAsync(() =>
                    {
                        if (ServerEndpoint.IsCloud)
                        {
                            ViewMode = LoginViewMode.CloudMode;
                        }
                        else if (ServerEndpoint.IsReady && !ServerEndpoint.HasAnyAccount)
                        {
                            // This branch queues a further dispatcher call, so its mode change and
                            // error clearing run after the property-changed notifications below.
                            Dispatcher.InvokeAsync(() =>
                            {
                                ViewMode = LoginViewMode.CreateAccountMode;
                                SetErrorState(null, null);
                            });
                        }
                        else
                        {
                            ViewMode = LoginViewMode.LoginMode;
                        }

                        OnPropertyChanged(nameof(ServerEndpoint));
                        OnPropertyChanged(nameof(ViewMode));
                    });
                    // A start is attempted on each pass while the endpoint is not live. The called
                    // method returns at once for endpoints that are not local.
                    if (!ServerEndpoint.IsLive)
                    {
                        await TryStartLocalServerIfNeeded();
                    }
                }
                catch (Exception h)
                {
                    h.Log();
                }
                finally
                {
                    // The delay sits in finally, so even a failed pass waits one second before the
                    // loop condition is checked.
                    await Task.Delay(1_000);
                }
            }
            while (!_cancellationTokenSource.IsCancellationRequested && !ServerEndpoint.IsReady &&App.Settings.Workspace.Account == null);
            _updatingServerStatus = false;
        });
    }

    private async Task TryStartLocalServerIfNeeded()
    {
        if (ServerEndpoint == null || ServerEndpoint.IsLive || !ServerEndpoint.IsLocal)
        {
            return;
        }

        var statusResult = await App.Get<IHostService>().State();
        // The result is cast to ActionState. Only a failed query or a Stopped state starts the
        // host, with a two-minute timeout.
        if (statusResult.IsFailure() || (ActionState)statusResult == ActionState.Stopped)
        {
            App.ShowToast($"{R.Starting_local_server___}", inError: false);
            await App.Get<IHostService>().Start(TimeSpan.FromMinutes(2));
        }
    }

    private void On_Server_Click(object sender, RoutedEventArgs e)
    {
        // When the connectivity form closes, polling restarts so the view reflects the endpoint
        // chosen there.
        App.ShowForm(new ConnectivityView(), _ => { UpdateServerStatus();}, true, false);
    }

    private void ContractUs_OnClick(object sender, RoutedEventArgs e)
    {
        // The click is marked handled so it is not routed further.
        e.Handled = true;

        // Opens a mail link whose subject comes from a localized resource string.
        App.OpenUrl(new Uri(@"mailto:hello@contact.example?subject=" + R.Hello));
    }

    object IViewFor.ViewModel
    {
        // The getter returns the view itself, and the setter ignores any value assigned.
        get => this;
        set { }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        // Cancelling makes the polling loop exit at its next condition check, within about a
        // second.
        if (disposing)
        {
            // Libérer les ressources gérées
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
        }

        _disposed = true;
    }

    /// <summary>
    /// Dispose and the polling loop's exit condition share this source. The token is only checked
    /// there and is never passed to the awaited calls.
    /// </summary>
    private readonly CancellationTokenSource _cancellationTokenSource = new();
}
