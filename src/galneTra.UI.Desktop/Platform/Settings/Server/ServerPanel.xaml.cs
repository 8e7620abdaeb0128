using galneTra.Academics.WPF.Shared.Logging;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Platform.Settings.Server;

/// <summary>
/// Provides the user interface for displaying and managing application server settings.
/// </summary>
/// <remarks>The ServerPanel control is typically used within a settings or configuration view to present server
/// status, connection details, or related administrative options. It inherits from UserControl and can be embedded
/// into WPF layouts to offer modular server management functionality.</remarks>
public partial class ServerPanel : UserControl
{
    /// <summary>
    /// Initializes a new instance of the ServerPanel class.
    /// </summary>
    public ServerPanel()
    {
        // The panel has no code of its own beyond setup and page-view tracking.
        InitializeComponent();
        WpfLogger.TrackPageView(this);
    }
}
