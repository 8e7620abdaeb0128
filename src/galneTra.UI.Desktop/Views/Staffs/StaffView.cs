/*
 * Fills a staff profile page's tabs for one staff model and keeps each tab's date range in step
 * with the card or summary that picks it. The constructor gives each tab control the staff's id or
 * the whole model, along with its initial date range. Three selection handlers then copy a range
 * from a card or summary into the detail control beside it.
 */
namespace galneTra.UI.Desktop.Views.Staffs;

public partial class StaffView : System.Windows.Controls.Page
{
    public StaffView(Platform.ViewModels.Hr.Staffs.StaffModel staff)
    {
        this.InitializeComponent();
        Platform.WPF.Shared.Telemetry.Tracky.TrackPageView(this);
        // The tab setup is queued at background priority instead of running inline, so the
        // constructor returns before any tab control receives its staff.
        this.Dispatcher.InvokeAsync<System.Threading.Tasks.Task>(async () =>
        {
            this._title_text.Text = staff.Account.FullName;

            //Initialize tabs data sources
            this._schedule_view.For(Platform.Models.Schedules.ScheduleOwner.Staff);
            this._schedule_view.IsReadOnly = true;

            this._assiduity_card.Client = App.Get<galneTra.App.Sdk.Evaluations.AssiduityClient>();
            this._assiduity_card.OwnerId = staff.Id;

            // The summary looks back over one salary interval: with an interval that casts to 3, a
            // page opened on 15 June starts on 15 March.
            this._report.StartOn = System.DateTime.Now.AddMonths(-(int)staff.JobPosition.SalaryTimeInterval);
            this._report.EndsOn = System.DateTime.Now;
            this._report.StaffId = staff.Id;

            this._salaries.StaffId = staff.Id;

            this._paychecks.StaffId = staff.Id;

            this._disciplines_teaching.StaffId = staff.Id;

            this._groups_teaching.StaffId = staff.Id;

            this._schedule_view.OwnerId = staff.Id;

            this._audit_logs.StaffId = staff.Id;

            // Both teaching lists are the same control, and this flag, passed to their view model,
            // is all that tells them apart.
            this._disciplines_teaching.ForDisciplines = true;
            this._groups_teaching.ForDisciplines = false;

            this._staff_docs.StaffId = staff.Id;

            this._staff_disciplines.StaffId = staff.Id;

            this._roles_tree.Staff = staff;

            // Today is midnight, so the audit range covers all of yesterday plus today up to now.
            this._audit_card.StartOn = System.DateTime.Today.AddDays(-1);
            this._audit_card.EndsOn = System.DateTime.Now;
            this._audit_card.Staff = staff;
        }, System.Windows.Threading.DispatcherPriority.Background);
    }

    private void _Attendance_DETAILS_OnDateSelectionChanged(object sender, Platform.Standard.Models.Indentifier.Id id)
    {
        // The owner comes from the event, but the dates are read from the card's current range.
        this._assiduity_view.OwnerId = id;
        this._assiduity_view.StartOn = this._assiduity_card.StartOn;
        this._assiduity_view.EndsOn = this._assiduity_card.EndsOn;
    }

    private void _AccountCard_OnDateSelectionChanged(
        object sender,
        Extensions.EventArgs<Platform.ViewModels.Hr.Staffs.StaffModel> eventArgs)
    {
        // The audit list takes the staff id from the event result, which replaces the id set in
        // the constructor.
        this._audit_logs.StaffId = eventArgs.Result.Id;
        this._audit_logs.StartOn = this._audit_card.StartOn;
        this._audit_logs.EndsOn = this._audit_card.EndsOn;
    }

    private void _Report_OnDateSelectionChanged(object sender, Extensions.EventArgs<Platform.Standard.Models.Indentifier.Id> eventArgs)
    {
        // The event's id is unused; the chained assignments give both teaching lists the summary's
        // range.
        this._disciplines_teaching.StartOn = this._groups_teaching.StartOn = this._report.StartOn;
        this._disciplines_teaching.EndsOn = this._groups_teaching.EndsOn = this._report.EndsOn;
    }
}
