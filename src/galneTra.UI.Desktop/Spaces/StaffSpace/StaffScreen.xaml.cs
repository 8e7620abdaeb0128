/*
 * Shows the signed-in staff member's name, this week's timetable, specialties and documents, all
 * taken from the stored account.
 */
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Spaces.StaffSpace;

/// <summary>
/// Interaction logic for StaffScreen.xaml
/// </summary>
public partial class StaffScreen
{
    public StaffScreen()
    {
        this.InitializeComponent();
        this.TrackPageView();

        // This runs through the dispatcher after construction. With no account, the title is empty
        // and every view gets Id.Empty.
        Dispatcher.InvokeAsync(() =>
        {
            _title_text.Text = App.Settings.Account?.FullName;
            _schedule_view.For(ScheduleOwner.Staff);
            _schedule_view.OwnerId = App.Settings.Account?.StaffId ?? Id.Empty;
            // The timetable spans the current week, using the bounds given by StartOfWeek and
            // EndOfWeek.
            _schedule_view.StartOn = DateTime.Now.StartOfWeek();
            _schedule_view.EndsOn = DateTime.Now.EndOfWeek();

            _specialty_tree.StaffId = App.Settings.Account?.StaffId ?? Id.Empty;
            
            _staff_docs.StaffId = App.Settings.Account?.StaffId ?? Id.Empty;
        });
    }
}
