/*
 * Page whose constructor only logs its view; Refresh, required by IRefresh, does nothing.
 */
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.UI.Desktop.Platform.Staffs;

public partial class GroupsTeaching : IRefresh
{
    public GroupsTeaching()
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);
    }

    public void Refresh()
    {
    }
}
