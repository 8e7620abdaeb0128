/*
 * Shows the app version and server settings on a tab control and drives the update button. The
 * constructor binds a default model, then on the dispatcher replaces it with settings fetched from
 * the server and subscribes to ClowdUpdater progress, which rewrites the button. CheckInstall sets
 * the button from whether an update is already staged, and the click handler either restarts into
 * it or checks for, downloads and applies a new release. A separate handler asks for confirmation
 * and waits for the server to delete all data before restarting.
 */
using galneTra.App.Sdk.Shared;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Shared;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.Platform.WPF.Shared.Server;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions.ReleaseUpdates;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

#nullable enable

namespace galneTra.UI.Desktop.Views.Settings;

internal partial class AboutPanel
{
    public AboutPanel()
    {
        InitializeComponent();

        Tracky.TrackPageView(this);

        // Runs after the constructor returns, so the awaited server call does not block
        // construction; the returned operation is discarded.
        _ = Dispatcher.InvokeAsync(async () =>
         {
             //version & assemblies
             _tab_control.DataContext = new SettingsModel
             {
                 Version = App.Get<WpfSettings>().Version.ToString(),
                 BuildBranch = "main"
             };

             //server settings
             var config = (SettingsModel)_tab_control.DataContext;

             try
             {
                 try
                 {
                     config = await App.Get<SettingClient>().Get();
                 }
                 catch (Exception e)
                 {
                     Loggy.Log(e);
                 }

                 // An empty branch from the server is shown as dev; if the fetch throws, the
                 // default model keeps main.
                 if (config.BuildBranch.IsEmpty())
                     config.BuildBranch = "dev";

                 // ObserveOn moves each progress value onto the UI thread because the handler
                 // touches the button.
                 ClowdUpdater.Observer
                         .ObserveOn(Dispatcher)
                         .Subscribe(percent =>
                         {
                             _check_for_update_button.IsEnabled = false;
                             _check_for_update_button.Content = $"{Lang.Updating___} {percent}%";
                             _check_for_update_button.ToolTip = $"{Lang.Updating___} {percent}%";

                             // Example: 40 shows Updating 40% with the button disabled; 95 or more
                             // re-enables it as Restart.
                             if (percent < 95)
                                 return;

                             _check_for_update_button.IsEnabled = true;
                             _check_for_update_button.Content = Lang.Restart;
                             _check_for_update_button.ToolTip = Lang.Restart_to_apply_update;
                         });
             }
             catch (Exception e)
             {
                 Loggy.Log(e);
             }
             finally
             {
                 // Clearing first makes the bindings refresh even when config is still the default
                 // instance, since assigning an equal value raises no change.
                 _tab_control.DataContext = null;
                 _tab_control.DataContext = config;

                 // Runs in finally so the button is set whether or not the server call failed.
                 CheckInstall();
             }
         });
    }

    private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
    {
        // Builds a mail link from the clicked address with a localized subject; Handled stops the
        // hyperlink's own navigation.
        App.OpenUrl(new Uri($"mailto:{e.Uri}?subject={Lang.Hello}"));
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
        Tracky.TrackClick(this);

        // The flyout closes before the confirmation dialog opens, and nothing is deleted unless
        // the user confirms.
        App.CloseFlyout(() =>
        {
            App.Ask(Lang.DatabaseView_All_data_will_be_deleted__are_you_sure_to_continue__,
            null,
            Lang.Delete.ToUpper(),
            async () =>
            {
                try
                {
                    // Waits up to five minutes for the server to finish deleting; success and
                    // failure both end in a restart.
                    await App.GetOrDefault<IHostService>().WaitForServerAsync(Platform.Standard.Models.Processing.ActionState.Deleteting,
                        TimeSpan.FromMinutes(5));

                    App.ShowAlert(Lang.DatabaseView_All_data_is_deleted_successfully_,
                        () => App.Restart());
                }
                catch (Exception e)
                {
                    Loggy.Log(e);
                    App.ShowAlert(e.Message, () => App.Restart(Lang.The_database_is_currently_in_use__do_you_want_to_restart__));
                }
            });
        });
    }

    private async void Check_For_Update_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        try
        {
            // Resets the button first, so the Restart check below follows whether an update is
            // staged rather than an old label.
            CheckInstall();

            if (_check_for_update_button.Content.Equals(Lang.Restart))
            {
                ClowdUpdater.Restart();
                return;
            }

            using CancellationTokenSource cancellationToken =
                new(TimeSpan.FromMinutes(240));

            // One token with a 240-minute limit covers both the check and the download; a null
            // result means no release, so nothing is downloaded.
            if (await ClowdUpdater.CheckForUpdate(cancellationToken.Token) is null)
            {
                App.ShowToast(Lang.No_update_is_available_);

                return;
            }

            if (sender is not Button button)
                return;

            button.IsEnabled = false;
            button.Content = Lang.Updating___;

            var release = await ClowdUpdater.Update(cancellationToken.Token);

            // A null release after Update is treated as already current; otherwise the app
            // restarts into the new release.
            if (release is null)
            {
                App.ShowToast(Lang.galneTra_is_up_to_date_);
                return;
            }

            ClowdUpdater.Restart(release);
        }
        catch (Exception e)
        {
            Loggy.Log(e);

            await App.ShowError(e, true);
        }
    }

    private void CheckInstall()
    {
        if (ClowdUpdater.ShouldUpdate())
        {
            _check_for_update_button.IsEnabled = true;
            _check_for_update_button.Content = Lang.Restart;
            _check_for_update_button.ToolTip = Lang.Restart_to_apply_update;
        }
        else
        {
            _check_for_update_button.IsEnabled = true;
            _check_for_update_button.Content = Lang.Check_for_updates;
            _check_for_update_button.ToolTip = Lang.Check_for_updates;
        }
    }
}
