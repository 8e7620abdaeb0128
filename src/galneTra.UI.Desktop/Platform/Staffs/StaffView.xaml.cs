/*
 * Builds the page for one staff member and hands the staff, or its Id, to each child panel:
 * header, read-only staff schedule, assiduity card, audit logs, documents, disciplines, teams and
 * an audit card. This setup is queued on the Dispatcher, so it runs after the constructor returns.
 * Two selection handlers copy a card's date range into the matching detail view.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Threading;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.UI.Desktop.Platform.Accounts;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Academics.Schedules;
using Humanizer;
using galneTra.Academics.ViewModels.Scheduling.Enums;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Scheduling;
using MaterialDesignThemes.Wpf;
using galneTra.App.Sdk.Security;
using galneTra.UI.Desktop.Platform.Staffs.Security;
using galneTra.UI.Desktop.Shared.Extensions;

namespace galneTra.UI.Desktop.Platform.Staffs;

public partial class StaffView : Page
{
    public StaffView(StaffModel staff)
    {
        InitializeComponent();
        this.TrackPageView();
        // Queued at Background priority; the staff argument is captured by the lambda for the
        // deferred run.
        Dispatcher.InvokeAsync(async () =>
        {
            //Header
            _header.Title = staff.Account.FullName;

            //Resource
            _schedule_view.For(ScheduleOwner.Staff);
            _schedule_view.IsReadOnly = true;

            // Assiduity
            _assiduity_card.Client =  App.Get<AssiduityClient>();
            _assiduity_card.OwnerId = staff.Id;

            _schedule_view.OwnerId = staff.Id;
            _audit_logs.StaffId = staff.Id;
            _staff_docs.StaffId = staff.Id;
            _staff_disciplines.StaffId = staff.Id;
            _teams.Staff = staff;
            // The range runs from midnight yesterday to the current time; built at 14:30, it spans
            // 38.5 hours.
            _audit_card.StartOn = DateTime.Today.AddDays(-1);
            _audit_card.EndsOn = DateTime.Now;
            _audit_card.Staff = staff;
        }, DispatcherPriority.Background);
    }

    /// <summary>
    /// Points the attendance detail at the selected owner and uses the range currently set on the
    /// assiduity card.
    /// </summary>
    private void _Attendance_DETAILS_OnDateSelectionChanged(object sender, Id id)
    {
        _assiduity_view.OwnerId = id;
        _assiduity_view.StartOn = _assiduity_card.StartOn;
        _assiduity_view.EndsOn = _assiduity_card.EndsOn;
    }

    /// <summary>
    /// Points the audit log at the staff member carried by the event and uses the audit card's
    /// current range.
    /// </summary>
    private void _AccountCard_OnDateSelectionChanged(object sender, EventArgs<StaffModel> eventArgs)
    {
        _audit_logs.StaffId = eventArgs.Result.Id;
        _audit_logs.StartOn = _audit_card.StartOn;
        _audit_logs.EndsOn = _audit_card.EndsOn;
    }
}
