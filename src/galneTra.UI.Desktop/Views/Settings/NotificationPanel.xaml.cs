/*
 * Shows an OperationView and marks the account's notifications as read five seconds after each
 * time the panel becomes visible, then asks the app to update its notification state.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Humanizer;
using galneTra.App.Sdk.Communication;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.WPF;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Settings
{
    /// <summary>
    /// Interaction logic for NotificationPanel.xaml
    /// </summary>
    internal partial class NotificationPanel : UserControl, IRefresh
    {
        public NotificationPanel()
        {
            InitializeComponent();
            Tracky.TrackPageView(this);

            _operation_view.StaffId = null;

            IsVisibleChanged += async (_, arg) =>
            {
                // Continues only when the new value is the boolean true, so hiding the panel does
                // nothing.
                if (arg.NewValue is not bool or false)
                    return;

                await Task.Yield();

                // The wait is not cancelled if the panel is hidden meanwhile, so each showing
                // leads to one Read call.
                await Task.Delay(5.Seconds());

                await App.Get<NotificationClient>().Read().NoThrow();

                App.UpdateNotifications(true);
            };
        }

        public void Refresh()
        {
            _operation_view.Refresh();
        }
    }
}
