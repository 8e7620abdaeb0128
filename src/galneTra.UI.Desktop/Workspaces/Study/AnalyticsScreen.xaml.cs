/*
 * Code-behind for the analytics page, which only loads its XAML-defined content and then records a
 * page view under the AnalyticsScreen type when created.
 */
using galneTra.Academics.WPF.Shared.Logging;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Workspaces.Study
{
    /// <summary>
    /// Interaction logic for AnalyticsScreen.xaml
    /// </summary>
    public partial class AnalyticsScreen : Page
    {
        #region Constructors

        public AnalyticsScreen()
        {
            InitializeComponent();

            this.TrackPageView<AnalyticsScreen>();
        }

        #endregion Constructors
    }
}
