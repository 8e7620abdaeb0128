/*
 * Lists release notes. On construction and on each Refresh, it reads the settings client's
 * releases into a list and binds that list to the items control.
 */
using System.Windows.Controls;
using galneTra.App.Sdk.Shared;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Settings
{
    /// <summary>
    /// Interaction logic for ReleasesView.xaml
    /// </summary>
    public partial class ReleasesView : UserControl, IRefresh
    {
        public ReleasesView()
        {
            InitializeComponent();

            this.TrackPageView();

            Refresh();
        }

        
        /// <summary>
        /// The whole async sequence is awaited before binding, so the list appears at once. The
        /// assignment is queued on the dispatcher so it runs on the UI thread.
        /// </summary>
        public async void Refresh()
        {
            var items = await App.Get<SettingClient>()
                .Releases()
                .ToListAsync();

            _ = Dispatcher.InvokeAsync(() => _box.ItemsSource = items);
        }
    }
}
