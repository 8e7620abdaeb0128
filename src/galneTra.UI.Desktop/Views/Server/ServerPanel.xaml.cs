/*
 * Hosts a dialog host and records a page view when constructed; it has no other behavior of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;
using galneTra.Platform.WPF.Shared.Settings;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Server
{
    public partial class ServerPanel
    {
        public ServerPanel()
        {
            InitializeComponent();

            Tracky.TrackPageView(this);
        }
    }
}
