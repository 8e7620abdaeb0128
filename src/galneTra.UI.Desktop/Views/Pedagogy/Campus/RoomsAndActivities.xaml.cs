/*
 * Shows sections, rooms and activities side by side and loads them when the page appears. Each
 * time the rooms list refreshes, the activities list refreshes too.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk.Campus;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Pedagogy.Campus;

/// <summary>
/// Interaction logic for RoomsAndActivities.xaml
/// </summary>
internal partial class RoomsAndActivities : Page
{
    private bool _isReady;
    public RoomsAndActivities()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);

        // Returns early once a visibility change has found the page visible; until then each
        // change wires the clients and refreshes the lists.
        IsVisibleChanged += (_, _)  =>
        {
            if (_isReady)
            {
                return;
            }

            if (IsVisible)
            {
                _isReady = true;
            }

            _rooms.OnRefreshed += (_, _) =>
            {
                _activities.Refresh();
            };

            _rooms.Client = App.Get<RoomClient>();
            _activities.Client = App.Get<ActivityClient>();
            _sections.Refresh();
            _rooms.Refresh();
        };
    }
}
