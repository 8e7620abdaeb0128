/*
 * Hosts the documents, service account and licensing tabs, and records a page view when it is
 * built.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Settings
{
    /// <summary>
    /// Interaction logic for SettingsPanel.xaml
    /// </summary>
    internal partial class SettingsPanel : UserControl
    {
        public SettingsPanel()
        {
            InitializeComponent();

            this.TrackPageView();

            Refresh();

            // Hides only the DocumentsSetting control; its tab header stays in the tab strip.
            _documents_setting.Visibility = Visibility.Collapsed;
        }

        private void Refresh()
        {
        }
    }
}
