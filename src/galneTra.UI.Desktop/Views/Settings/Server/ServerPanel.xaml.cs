/*
 * Hosts an empty dialog host for the server settings and records a page view when it is created.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Settings.Server;

/// <summary>
///     Interaction logic for ServerPanel.xaml
/// </summary>
public partial class ServerPanel
{
    public ServerPanel()
    {
        InitializeComponent();

        this.TrackPageView();
    }
}
