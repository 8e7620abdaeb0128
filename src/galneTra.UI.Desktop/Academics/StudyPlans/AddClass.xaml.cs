/*
 * Builds the dialog that adds or edits a class in a group's study plan. The constructor chains
 * three steps through nested load2 callbacks. It queries the group's disciplines, and only after
 * those are in does it load the workspace school's activities. Only after both lists are filled
 * does it set a ClassCreateForm as the form's DataContext. When both a discipline and an activity
 * are given, the form and the up-down controls are seeded from the existing class, and otherwise
 * from fixed defaults. Executed sends a copy of the form, updated with the up-down values, to
 * AddAsync and closes the dialog on success.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.App.Sdk.Studies;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Studies.Classes;
using galneTra.Academics.ViewModels.Studies.Classes.Forms;
using galneTra.Academics.ViewModels.Studies.Disciplines;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Definition.Dates;
using Xceed.Wpf.Toolkit;
using MaterialDesignThemes.Wpf;
using galneTra.Platform.Standard.Models.Shared.Enums;
using ReactiveUI;
using DialogHost = MaterialDesignThemes.Wpf.DialogHost;

namespace galneTra.UI.Desktop.Academics.StudyPlans;

public partial class AddClass : IViewFor
{
    public AddClass(Id groupId, Id? disciplineId = null, Id? activityId = null, Id? campaignId = null)
    {
        InitializeComponent();

        WpfLogger.TrackPageView(this);

        Title = R.Class;
        Description = R.Add_a_new_class_to_the_study_plan_for_automated_scheduling_and_planning_ + Environment.NewLine +
                      R.Select_the_discipline__activity_and_time_preference;

        // A discipline or activity passed in by the caller is fixed, so its picker is locked. The
        // other picker stays selectable.
        if (disciplineId.NotEmpty())
            _disciplines.IsEnabled = false;
        if (activityId.NotEmpty())
            _activities.IsEnabled = false;

        App.Run<DisciplineModel>(_disciplines,
            () => App.Get<DisciplineClient>()
                .Query(e =>
                {
                    e.GroupId = groupId;
                    e.CampaignId = campaignId;
                    e.DisciplineId = disciplineId;
                }), load: async _ => { await Task.Delay(TimeSpan.FromSeconds(1)); }, load2: a =>
            {
                // An empty list only aborts when no discipline was passed. With a discipline id,
                // the form below uses that id and never reads the list's first item.
                if (_disciplines.Items.Count == 0 && disciplineId.IsEmpty())
                {
                    App.ShowAlert(R.No_discipline_found__please_add_some_disciplines_for_this_group_first_);
                    App.CloseForm(this);
                    return;
                }

                App.Run<ActivityModel>(_activities, () => App.Get<ActivityClient>()
                    .All(false, false, false, false, false, false,
                        e => { e.SchoolId = App.Settings.Workspace.SchoolId; }), load2: async _ =>
                {
                    // With no activities at all the dialog closes, even when an activity id was
                    // passed.
                    if (_activities.Items.Count == 0)
                    {
                        App.ShowAlert(R.AddClasse_No_activity_found__please_add_some_activities_);
                        App.CloseForm(this);
                        return;
                    }

                    ClassModel? item = null;
                    // The existing class can only be looked up with both ids. When item stays
                    // null, the up-down controls keep their own values and the form gets the
                    // defaults below.
                    if (disciplineId.NotEmpty() && activityId.NotEmpty())
                    {
                        item = await App.Get<ClassClient>().Get(disciplineId, activityId).NoThrow();
                        if (item is not null)
                        {
                            // The casts drop fractions, so a TotalTime of 4.5 hours shows as 4.
                            // Because the context is checked, a value outside the int range throws
                            // OverflowException.
                            _total_hours_per_week.Value = checked((int)item.TotalTime.TotalHours);
                            _max_hours_per_day.Value = checked((int)item.MaxDaily.TotalHours);
                            _min_session_duration.Value = checked((int)item.SessionDuration.TotalMinutes);
                        }
                    }

                    // An empty or missing discipline id falls back to the first listed discipline.
                    // The activity falls back to the first listed activity only when its id is
                    // null. The defaults are 4 hours per week, 4 hours per day, 30-minute sessions
                    // and a morning preference.
                    _form.DataContext = new ClassCreateForm
                    {
                        GroupId = groupId,
                        DisciplineId = (disciplineId.NotEmpty() ? disciplineId : null) ?? ((DisciplineModel)_disciplines.Items.GetItemAt(0)).Id,
                        CampaignId = campaignId,
                        ActivityId = activityId ?? ((ActivityModel)_activities.Items.GetItemAt(0)).Id,
                        TotalTime = item?.TotalTime ?? TimeSpan.FromHours(4),
                        MaxDaily = item?.MaxDaily ?? TimeSpan.FromHours(4),
                        SessionDuration = item?.SessionDuration ?? TimeSpan.FromMinutes(30),
                        TimePreference = item?.TimePreference ?? TimePreference.Morning
                    };
                });
            });
    }

    /// <summary>
    /// The view acts as its own view model, and assigning to this property does nothing.
    /// </summary>
    public object ViewModel
    {
        get => this;
        set { }
    }

    /// <summary>
    /// The up-down controls are not bound, so their values are copied into the form here; an empty
    /// control counts as 0, and an hour control that still shows the whole hours of the form's time
    /// keeps that time.
    /// </summary>
    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        WpfLogger.TrackClick(this);

        // Nothing is sent while the loading chain has not yet set the form.
        if (_form.DataContext is not ClassCreateForm context)
            return;

        try
        {
            UxState = UxState.Edit;
            // The `with` copy leaves context unchanged. Example: TotalTime is 4.5 h and the
            // control shows 4, which equals (int)4.5, so 4.5 h is kept. If the user sets 5,
            // TotalTime becomes 5 h. SessionDuration is always taken from the control.
            await App.Get<ClassClient>().AddAsync(context with
            {
                TotalTime = _total_hours_per_week.Value == (int)context.TotalTime.TotalHours
                    ? context.TotalTime
                    : TimeSpan.FromHours(_total_hours_per_week.Value ?? 0),
                MaxDaily = _max_hours_per_day.Value == (int)context.MaxDaily.TotalHours
                    ? context.MaxDaily
                    : TimeSpan.FromHours(_max_hours_per_day.Value ?? 0),
                SessionDuration = TimeSpan.FromMinutes(_min_session_duration.Value ?? 0),
                TimeUnit = TimeUnit.Day
            });
            // The dialog closes with the unmodified form as its result, not the copy that was
            // sent.
            DialogHost.CloseDialogCommand.Execute(context, this);
        }
        catch (Exception exception)
        {
            // On failure the error is shown and the dialog stays open. UxState still returns to
            // Done in the finally block.
            await App.ShowError(exception, true);
        }
        finally
        {
            UxState = UxState.Done;
        }
    }
}
