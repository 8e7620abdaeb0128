/*
 * Starts the desktop application: Main calls SingletonApplicationHandler.Run() with no callback
 * and disposes its result at once, then Run builds the App, registers a callback for incoming
 * argument lists, and enters the WPF message loop. The callback runs on the UI dispatcher: it
 * brings the main window forward, then reads each argument that is an absolute URI whose scheme
 * starts with Lang.AppName, saves its token and email into App.Settings.Portal, and either
 * switches to the SDK endpoint and restores the session or stores a server id and opens settings.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Portal.ViewModels.Definitions;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Http;
using galneTra.UI.Desktop.Shared.Extensions.Middlewares;

namespace galneTra.UI.Desktop;

/// <summary>
/// This provides a domain of available methods to represent
/// the procedures of the current application components.
/// </summary>
public class Program
{

    #region Methods

    [STAThread]
    private static void Main()
    {
        using (SingletonApplicationHandler.Run())
        {
        }

        Run();
    }

    [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
    private static void Run()
    {
        var app = new App();

        app.InitializeComponent();

        // The handler is registered before app.Run, which blocks until the application exits.
        SingletonApplicationHandler.Run(args =>
        {
            app.Dispatcher.InvokeAsync(async () =>
            {
                if (app.MainWindow is { WindowState: WindowState.Minimized })
                {
                    app.MainWindow.WindowState = WindowState.Normal;
                }
                app.MainWindow?.Show();
                app.MainWindow?.Activate();
                foreach (var argument in args)
                {
                    // Arguments that are not absolute URIs, or whose scheme does not start with
                    // the app name, are skipped.
                    if (!Uri.TryCreate(argument, UriKind.Absolute, out var information) ||
                        !information.Scheme.StartsWith(Lang.AppName, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    App.Settings.Portal.Token = information.GetQuery("a");
                    App.Settings.Portal.Email = information.GetQuery("e");
                    var cloudService = information.GetQuery("cloud") == "true";
                    if (cloudService)
                    {
                        var previousServerEndpoint = App.Settings.ServerEndpoint?.Uri;
                        App.Settings.ServerEndpoint = galneTra.Academics.WPF.Shared.Server.ServerEndpoint.FromUri(SdkSetting.Uri);
                        // The host restart runs only when the endpoint actually changed, and it is
                        // awaited before the session is restored with the saved email and token.
                        if (previousServerEndpoint != SdkSetting.Uri)
                        {
                            await App.RestartHostAsync().ConfigureAwait(true);
                        }

                        App.RestoreAccountSession(App.Settings.Portal.Email, App.Settings.Portal.Token);
                        continue;
                    }

                    // A link without cloud=true stores the server id, shows a confirmation alert
                    // and opens the settings panel.
                    App.Settings.Portal.ServerId = information.GetQuery("s");
                    App.ShowAlert([R.Service_Account, R.Your_service_account_has_been_set_successfully_, R.You_can_now_use_your_additional_features_in_the_settings_panel_]);
                    App.OpenSettings();
                }
            });
        });

        app.Run();
    }

    #endregion Methods
}
