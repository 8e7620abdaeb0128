/*
 * Empty page whose constructor only builds its blank grid and records a page view.
 */
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Spaces.StudentSpace;

/// <summary>
///     Interaction logic for StudentSpace.xaml
/// </summary>
public partial class StudentSpace
{
    public StudentSpace()
    {
        InitializeComponent();

        Tracky.TrackPageView(this);
    }
}
