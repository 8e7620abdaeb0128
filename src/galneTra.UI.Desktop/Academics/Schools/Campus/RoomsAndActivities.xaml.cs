/*
 * Wires the rooms and activities lists to their clients and loads them once the page has become
 * visible, and each rooms refresh also refreshes activities.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Campus;
using galneTra.App.Sdk.Studies;
using galneTra.UI.Desktop.Shared.Extensions;

namespace galneTra.UI.Desktop.Academics.Schools.Campus;

public partial class RoomsAndActivities : Page
{
    private bool _isReady;

    public RoomsAndActivities()
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        IsVisibleChanged += (_, _) =>
        {
            if (_isReady)
                return;

            if (IsVisible)
                _isReady = true;

            // Subscribed before the first rooms refresh so that this load also refreshes
            // activities.
            _rooms.OnRefreshed += (_, _) => _activities.Refresh();
            _rooms.Client = App.Get<RoomClient>();
            _activities.Client = App.Get<ActivityClient>();
            _sections.Refresh();
            _rooms.Refresh();
        };
    }
}
