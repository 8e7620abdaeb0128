/*
 * Code-behind for the settings "About" panel. It shows version and build-branch details, opens
 * mail, FAQ and navigation links, wipes all data after a confirmation, and drives the update
 * button. The constructor binds placeholder settings at once, then loads the server's settings and
 * subscribes to update progress. After that it rebinds the tab control and calls CheckInstall. The
 * update button's label is its state: the click handler compares its Content with R.Restart to
 * choose between restarting and checking for an update.
 */
using System;
using System.Reactive.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.WPF.Shared.Server;
using galneTra.App.Sdk.Shared;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.UI.Desktop.Shared.Extensions.ReleaseUpdates;

namespace galneTra.UI.Desktop.Platform.Settings;

public partial class AboutPanel
{
    public AboutPanel()
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        // The setup is queued on the dispatcher so the panel appears before the server call
        // finishes; the placeholder bound at 35 covers that gap.
        Dispatcher.InvokeAsync(async () =>
        {
            var result = new SettingsModel
            {
                Version = App.Get<WpfSettings>().Version.ToString(),
                BuildBranch = "main"
            };
            _tab_control.DataContext = result;

            try
            {
                // If this call or the subscription throws, the error is logged and the placeholder
                // values stay bound.
                try
                {
                    // On failure the placeholder built at 30 is kept, with its local version and
                    // branch "main".
                    result = await App.Get<SettingClient>().Get();
                }
                catch (Exception e)
                {
                    WpfLogger.Log(e);
                }
                // An empty branch from the server is shown as "dev"; the placeholder's "main" is
                // never empty, so this only affects server values.
                if (result.BuildBranch.IsEmpty())
                    result.BuildBranch = "dev";

                // Progress values arrive on the main thread, which is needed because the handler
                // edits the button. Below 95 the button is disabled and shows, for example,
                // "Updating... 40%". At 95 or above it is re-enabled as a Restart button.
                AppUpdater.Observer.ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(percent =>
                    {
                        _check_for_update_button.IsEnabled = false;
                        _check_for_update_button.Content = R.Updating___ + $" {percent}%";
                        _check_for_update_button.ToolTip = R.Updating___ + $" {percent}%";
                        if (percent >= 95)
                        {
                            _check_for_update_button.IsEnabled = true;
                            _check_for_update_button.Content = R.Restart;
                            _check_for_update_button.ToolTip = R.Restart_to_apply_update;
                        }
                    });
            }
            catch (Exception e)
            {
                WpfLogger.Log(e);
            }
            finally
            {
                // Clearing DataContext first forces the bindings to re-read. Assigning the same
                // instance again, as happens when the placeholder was kept, would not raise a
                // change.
                _tab_control.DataContext = null;
                _tab_control.DataContext = result;
                // Sets the button from AppUpdater.ShouldUpdate once loading ends, whether or not
                // loading failed.
                CheckInstall();
            }
        });
    }

    private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
    {
        // The link's Uri is used as the mail address and R.Hello as the subject. Handling the
        // event stops the Hyperlink from navigating by itself.
        App.OpenUrl(new Uri($"mailto:{e.Uri}?subject={R.Hello}"));
        e.Handled = true;
    }

    private void Hyperlink_OnRequestFaq(object sender, RequestNavigateEventArgs e)
    {
        e.Handled = true;
        App.OpenUrl(e.Uri);
    }

    private void Hyperlink_OnRequestNav(object sender, RequestNavigateEventArgs e)
    {
        e.Handled = true;
        App.OpenUrl(e.Uri);
    }

    private void DeleteData_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        // The flyout is closed before the confirmation dialog opens.
        App.CloseFlyout(() =>
        {
            App.Ask(R.DatabaseView_All_data_will_be_deleted__are_you_sure_to_continue__, null, Lang.Delete.ToUpper(), async () =>
            {
                try
                {
                    // Waits up to five minutes for the host service to finish the delete. Success
                    // or failure both end in a restart, with a prompt when the database is in use.
                    await App.GetOrDefault<IHostService>()
                        .WaitForServerAsync(ActionState.Delete, TimeSpan.FromMinutes(5));
                    App.ShowAlert(R.DatabaseView_All_data_is_deleted_successfully_,
                        () => App.Restart());
                }
                catch (Exception e)
                {
                    WpfLogger.Log(e);
                    App.ShowAlert(e.Message,
                        () => App.Restart(R.The_database_is_currently_in_use__do_you_want_to_restart__));
                }
            });
        });
    }

    private async void Check_For_Update_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);

        try
        {
            // Refreshes the button first, so a pending update shows as Restart before the
            // comparison at 129.
            CheckInstall();

            if (Equals(_check_for_update_button.Content, R.Restart))
                AppUpdater.Restart();
            else
            {
                // One token bounds both the check and the download, with four hours in total.
                using var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromHours(4));
                if (await AppUpdater.CheckForUpdate(cancellationTokenSource.Token))
                {
                    (sender as Button).IsEnabled = false;
                    (sender as Button).Content = R.Updating___;

                    // A false result after a positive check is reported as "up to date"; a true
                    // result restarts to apply the update.
                    if (!await AppUpdater.Update(cancellationTokenSource.Token))
                        App.ShowToast(R.galneTra_is_up_to_date_, false);
                    else
                        AppUpdater.Restart();
                }
                else
                {
                    App.ShowToast(R.No_update_is_available_, false);
                }
            }
        }
        catch (Exception e)
        {
            // The handler is async void, so every failure is logged and shown here rather than
            // leaving the method.
            WpfLogger.Log(e);
            await App.ShowError(e);
        }
    }

    /// <summary>
    /// Both branches re-enable the button, undoing the disabled state set during an update.
    /// </summary>
    private void CheckInstall()
    {
        if (AppUpdater.ShouldUpdate())
        {
            _check_for_update_button.IsEnabled = true;
            _check_for_update_button.Content = R.Restart;
            _check_for_update_button.ToolTip = R.Restart_to_apply_update;
        }
        else
        {
            _check_for_update_button.IsEnabled = true;
            _check_for_update_button.Content = R.Check_for_updates;
            _check_for_update_button.ToolTip = R.Check_for_updates;
        }
    }
}
