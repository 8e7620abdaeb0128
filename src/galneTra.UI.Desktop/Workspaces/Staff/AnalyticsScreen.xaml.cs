/*
 * Code-behind for a staff page that only builds its XAML content and reports the page view to
 * WpfLogger.
 */
using System.Windows.Controls;

using galneTra.Academics.WPF.Shared.Logging;

namespace galneTra.UI.Desktop.Workspaces.Staff
{
    /// <summary>
    /// Interaction logic for AnalyticsScreen.xaml
    /// </summary>
    public partial class AnalyticsScreen : Page
    {
        public AnalyticsScreen()
        {
            InitializeComponent();

            WpfLogger.TrackPageView(this);
        }
    }
}
