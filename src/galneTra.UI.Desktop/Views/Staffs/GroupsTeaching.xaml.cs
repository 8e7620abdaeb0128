/*
 * Shows the groups-teaching view and records a page view when it is created; Refresh does nothing.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.UI.Desktop.ViewModels.Purpose;

namespace galneTra.UI.Desktop.Views.Staffs;
using Platform.WPF.Shared.Telemetry;

public partial class GroupsTeaching : IRefresh
{
    public GroupsTeaching()
    {
        InitializeComponent();

        Tracky.TrackPageView(this);
    }

    public void Refresh()
    {
    }
}
