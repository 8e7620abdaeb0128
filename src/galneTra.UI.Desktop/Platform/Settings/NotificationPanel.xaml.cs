using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Communication;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.UI.Desktop.Platform.Settings;

/// <summary>
/// Interaction logic for NotificationPanel.xaml
/// </summary>
public partial class NotificationPanel : IRefresh
{
    public NotificationPanel()
    {
        InitializeComponent();

        WpfLogger.TrackPageView<NotificationPanel>(this);

        // Null scopes the operation list to no single staff member.
        _operation_view.StaffId = null;

        IsVisibleChanged += async (_, arg) =>
        {
            // The handler runs again each time the panel is shown, so every showing starts a fresh
            // delay and read call.
            if (arg.NewValue is not true) return;

            // Wait for page to load before marking notification badge as seen.
            await Task.Yield();
            // Notifications count as seen only after the panel has been visible for five seconds.
            await Task.Delay(TimeSpan.FromSeconds(5));

            // Mark notifications as seen.
            await App.Get<NotificationClient>().Read().NoThrow();

            // Runs even when the read call failed, because NoThrow swallows the error.
            App.UpdateNotificationsBadge(true);
        };
    }

    public void Refresh() => _operation_view.Refresh();
}
