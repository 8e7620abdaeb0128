/*
 * Placeholder page showing only centered "Coming soon" text; records a page view when created.
 */
using System.Windows.Controls;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Shared;

public partial class ComingSoon
{
    public ComingSoon()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);
    }
}
