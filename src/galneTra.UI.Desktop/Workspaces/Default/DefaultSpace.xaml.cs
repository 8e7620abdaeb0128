/*
 * Shows the default workspace page and, once the dispatcher runs the queued work, reveals the main
 * window's settings, account and popup controls. It then binds the account panel to the workspace
 * account and refreshes that account.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.UI.Desktop.Auth;

namespace galneTra.UI.Desktop.Workspaces.Default;

public partial class DefaultSpace : Page
{
    public DefaultSpace()
    {
        InitializeComponent();
        WpfLogger.TrackPageView<DefaultSpace>(this);
        Dispatcher.InvokeAsync(async () =>
        {
            // The controls are left as they are when the app's main window is not a MainWindow.
            if (Application.Current.MainWindow is not MainWindow mainWindow) return;
            mainWindow._setting_button.Visibility = Visibility.Visible;
            mainWindow._account_panel.Visibility = Visibility.Visible;
            mainWindow._popup_button.Visibility = Visibility.Visible;
            mainWindow._account_panel.DataContext = App.Settings.Workspace.Account;
            await App.UpdateAccount();
            // An account that works in no organization yet starts with its first school (or the demo data).
            if (App.Settings.Workspace.Account?.Organization is null) await App.ShowForm(new Academics.Schools.InitializeOption());
        });
    }
}
