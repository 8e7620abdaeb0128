/*
 * Page with a title and an empty tab control; the constructor only builds them and records a page
 * view.
 */
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Spaces.StaffSpace;

/// <summary>
///     Interaction logic for AnalyticsScreen.xaml
/// </summary>
public partial class AnalyticsScreen
{
    public AnalyticsScreen()
    {
        InitializeComponent();

        Tracky.TrackPageView(this);
    }
}
