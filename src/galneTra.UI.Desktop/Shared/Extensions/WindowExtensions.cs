/*
 * Starts the main window's session once it is loaded: the login view.
 */
using System.Windows;
using galneTra.UI.Desktop.Auth;

namespace galneTra.UI.Desktop.Shared.Extensions;

public static class WindowExtensions
{
    public static void Handle(this Window window)
    {
        if (window is MainWindow main && main._main_frame.Content is null)
            main._main_frame.Navigate(new LoginView());
    }
}
