/*
 * A WPF page where the user picks a group from a tree and manages that group's schedule. Selecting
 * a group sets the schedule control's owner id. Handlers open forms to add schedules or
 * evaluations, generate a plan, edit or delete events, and assign correctors and supervisors.
 * Attendance and marking open inside the page's frame instead of as forms. Rooms and activities
 * load lazily: their clients are set and rooms refreshed only once the rooms panel scrolls into
 * view, and each rooms refresh then refreshes activities. After an uncancelled form, a delete or
 * an assignment, the schedule control is refreshed.
 */
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Scheduling.Enums;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Campus;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Scheduling;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Academics.Schools.Campus;
using galneTra.UI.Desktop.Academics.StudyPlans;
using galneTra.UI.Desktop.Academics.Tracks.Groups;
using galneTra.UI.Desktop.Platform.Staffs;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Shared.Extensions.Middlewares;
using System;
using System.Windows;
using System.Windows.Controls;
namespace galneTra.UI.Desktop.Academics.Schedules;
public partial class SchedulesView : Page, IRefresh
{
    public SchedulesView()
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        // The schedule is bound to groups, so the owner id set on group selection is read as a
        // group id, and editing is switched on.
        _schedule.For(ScheduleOwner.Group);
        _schedule.IsReadOnly = false;
        _groups_tree.Refresh();
        // Activities are reloaded after every rooms refresh, so the two lists are refreshed
        // together.
        _rooms.OnRefreshed += (_,_) =>
        {
            _activities.Refresh();

        };
        _viewer.ScrollChanged += (sender, _) =>
        {
            // Loading happens only while the rooms panel is visible, has no view model yet and is
            // visible to the user within the scrolled viewer.
            if (_rooms.IsVisible is not true || _rooms.ViewModel is not null || _rooms.IsUserVisible(sender as FrameworkElement) is not true)
                return;

            // Both clients are set before the rooms refresh, because that refresh also refreshes
            // activities through the handler above.
            _rooms.Client = App.Get<RoomClient>();
            _activities.Client = App.Get<ActivityClient>();
            _rooms.Refresh();
        };
    }
    
    private void OnGroupSelectionChanged(object sender, GroupModel? group)
    {
        WpfLogger.TrackClick(this);
        // A null selection keeps the owner id that was set before.
        if (group is null) return;
        _schedule.OwnerId = group.Id;
    }
    
    private async void OnAddScheduleClick(object sender, EventArgs<Id> eventArgs)
    {
        WpfLogger.TrackClick(this);
        // An empty id means no group is selected, so a toast is shown instead of the form.
        if (eventArgs.Result.IsEmpty)
        {
            App.ShowToast(R.No_group_selected);
            return;
        }
        
        await App.ShowForm(new AddSchedule(groupId: eventArgs.Result ), 
            args => { if (args.IsCancelled is false) _schedule.Refresh(); });
    }
    
    private async void OnAddEvaluationClick(object sender, EventArgs<Id> eventArgs)
    {
        WpfLogger.TrackClick(this);
        if (eventArgs.Result.IsEmpty)
        {
            App.ShowToast(R.No_group_selected);
            return;
        }
        
        await App.ShowForm(new AddEvaluation(groupId: eventArgs.Result ), 
            args => { if (args.IsCancelled is false) _schedule.Refresh(); });
    }
    
    private async void AutoGenerate_OnClick(object sender, EventArgs<Id> eventArgs)
    {
        WpfLogger.TrackClick(this);
        // Unlike the add handlers, an empty id returns without any toast.
        if (eventArgs.Result.IsEmpty) return; 
        
        await App.ShowForm(new PlanningGenView(eventArgs.Result), args =>
        {
            if (args.IsCancelled is false) _schedule.Refresh();
        });
    }

    private void OnEventDoubleClick(object sender, EventArgs<ScheduleEvent?> eventArgs)
    {
        WpfLogger.TrackClick(this);
        // The event payload is nullable, so default here means no event was chosen.
        if (eventArgs.Result == default) return;
        _schedule_frame.NavigationService.Navigate(new AttendantsView()
        {
            EventDate = eventArgs.Result.EventDate,
            EventId = eventArgs.Result.Id,
        });
    }
    
    private async void OnDeleteEventClick(object sender, EventArgs<ScheduleEvent?> eventArgs)
    {
        WpfLogger.TrackClick(this);
        if (eventArgs.Result == default) return;
        
        await App.Get<ScheduleClient>().Delete(eventArgs.Result.Id, eventArgs.Result.EventDate).ShowResult(R.Schedule_deleted_successfully_);
        // This refresh does not depend on the outcome of the delete.
        _schedule.Refresh();
    }
    
    private async void On_event_edit(object sender, EventArgs<object?> e)
    {
        WpfLogger.TrackClick(this);
        if (e.Result is null) return;
        // The payload is typed as object, so members are bound at run time. A payload without
        // OwnerId, CanGraded or EventId, or whose OwnerId is not a string, throws at run time
        // instead of failing to compile.
        dynamic value = e.Result;
        if (string.IsNullOrWhiteSpace(value.OwnerId)) return;
        // Only a CanGraded of true opens the evaluation form. False or null opens the plain
        // schedule form.
        await App.ShowForm(value.CanGraded != true
                ? new AddSchedule(value.OwnerId, value.EventId)
                : new AddEvaluation(value.OwnerId, value.EventId), args =>
            {
                if (args.IsCancelled is false) _schedule.Refresh();
            });
    }
    
    private void OnTakeAttendanceClick(object sender, EventArgs<ScheduleEvent?> eventArgs)
    {
        WpfLogger.TrackClick(this);
        if (eventArgs.Result == default) return;
        // Same navigation as the double-click handler.
        _schedule_frame.NavigationService.Navigate(new AttendantsView()
        {
            EventDate = eventArgs.Result.EventDate,
            EventId = eventArgs.Result.Id
        });
    }
    
    private void OnTakeCorrectionClick(object sender, EventArgs<ScheduleEvent?> eventArgs)
    {
        WpfLogger.TrackClick(this);
        if (eventArgs.Result == default) return;
        
        // The marking view is given only the event id, with no event date.
        var view = new MarkingView(){ EventId = eventArgs.Result.Id };

        _schedule_frame.NavigationService.Navigate(view);
    }
    
    private async void OnChangeCorrectorClick(object sender, EventArgs<ScheduleEvent?> eventArgs)
    {
        WpfLogger.TrackClick(this);
        if (eventArgs.Result == default) return;
        
        await App.ShowForm(new StaffPicker(R.Choose_The_Corrector), async e =>
        {
            if(e.IsCancelled) return;
            
            // The picker must return a non-empty Id; any other parameter ends the handler.
            if(e.Parameter is not Id staffId || staffId.IsEmpty)
                return;

            // Any result other than true, including null, is treated as a disabled staff account,
            // and the grader is added only after the user confirms.
            if (await App.Get<StaffClient>().AnyAsync(staffId).NoThrow() is not true)
            {
                // Ask is not awaited, so the handler returns at once and the assignment and
                // refresh run only from onYes.
                App.Ask(R.SchedulesView_The_account_of_this_staff_is_disabled_are_you_sure_to_continue__,
                    onYes: async () =>
                    {
                        await App.ShowAlert(() => App.Get<ScheduleClient>().AddGrader(eventArgs.Result.Id, staffId),
                            R.SchedulesView_Assigned_Successful);
                        _schedule.Refresh();
                    },
                    yesLabel:R.Continue.ToUpper());
                return;
            }

            await App.ShowAlert(() => App.Get<ScheduleClient>().AddGrader(eventArgs.Result.Id, staffId),
                R.SchedulesView_Assigned_Successful);
            
            _schedule.Refresh();
        });
    }
    
    private async void OnChangeSupervisorClick(object sender, EventArgs<ScheduleEvent?> eventArgs)
    {
        WpfLogger.TrackClick(this);
        if (eventArgs.Result == default) return;
        
        await App.ShowForm(new StaffPicker(R.Choose_supervisors), async e =>
        {
            if(e.IsCancelled) return;
            
            if(e.Parameter is not Id staffId || staffId.IsEmpty)
                return;

            // Same disabled-account check as the corrector path, but the result is reported
            // through ShowResult instead of ShowAlert.
            if ( await App.Get<StaffClient>().AnyAsync(staffId).NoThrow() is not true)
            {
                App.Ask(R.SchedulesView_The_account_of_this_staff_is_disabled_are_you_sure_to_continue__,
                    onYes: async () =>
                    {
                        await App.ShowResult(
                            () => App.Get<ScheduleClient>().AddSupervisor(eventArgs.Result.Id, staffId),
                            R.SchedulesView_Assigned_Successful);
                        _schedule.Refresh();
                    }, yesLabel: R.Continue.ToUpper());
                return;
            }
            
            await App.ShowResult(() => App.Get<ScheduleClient>().AddSupervisor(eventArgs.Result.Id, staffId),
                R.SchedulesView_Assigned_Successful);
            _schedule.Refresh();
        });
    }

    /// <summary>
    /// Calling Refresh through IRefresh reloads nothing. The schedule reloads only through the
    /// _schedule.Refresh calls in the handlers.
    /// </summary>
    public void Refresh()
    {
    }
}
