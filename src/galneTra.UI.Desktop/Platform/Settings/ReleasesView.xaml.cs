/*
 * Lists the releases from the settings client in a box, loaded once when the view is built and
 * again on each Refresh.
 */
using System.Linq;
using System.Windows.Controls;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Shared;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.UI.Desktop.Platform.Settings;

/// <summary>
/// Interaction logic for ReleasesView.xaml
/// </summary>
public partial class ReleasesView : IRefresh
{
    public ReleasesView()
    {
        InitializeComponent();
        WpfLogger.TrackPageView<ReleasesView>(this);
        Refresh();
    }

    public async void Refresh()
    {
        var items = await App.Get<SettingClient>().Releases().ToListAsync();

        // The full list is built first, then set as the source on the UI thread.
        await Dispatcher.InvokeAsync(() => _box.ItemsSource = items);
    }
}
