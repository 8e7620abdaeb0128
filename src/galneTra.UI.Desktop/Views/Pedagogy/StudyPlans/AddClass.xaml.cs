/*
 * Shows a form that adds a class to a group's study plan. The constructor first loads the group's
 * disciplines, filtered by campaign and by discipline when one is given. The activity load sits in
 * that load's onEmpty callback, and the CreateClassForm setup sits in the activity load's onEmpty
 * callback. When both a discipline id and an activity id are given, an existing class prefills the
 * spinners. Executed builds the weekly times from the spinners, sends the form, and closes the
 * dialog.
 */
#region

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Studies.Activities;
using galneTra.Platform.ViewModels.Studies.Classes;
using galneTra.Platform.ViewModels.Studies.Classes.Forms;
using galneTra.Platform.ViewModels.Studies.Disciplines;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;
using MaterialDesignThemes.Wpf;
using ReactiveUI;

#endregion

namespace galneTra.UI.Desktop.Views.Pedagogy.StudyPlans;

public partial class AddClass : FormBase<AddClass>, IViewFor, IActivatableView
{
    public AddClass(Id groupId, Id? disciplineId = null, Id? activityId = null, Id? campaignId = null)
    {
        InitializeComponent();
        Tracky.TrackPageView(this);
       
        
        Title = Lang.Class;
        SubTitle = Lang.Add_a_new_class_to_the_study_plan_for_automated_scheduling_and_planning_ + Environment.NewLine + Lang.Select_the_discipline__activity_and_time_preference;
        

        // A preset discipline or activity disables its selector, so the user cannot change it.
        if (disciplineId.NotEmpty())
            _disciplines.IsEnabled = false;
        if (activityId.NotEmpty())
            _activities.IsEnabled = false;

        App.Run(_disciplines, () =>App.Get<DisciplineClient>().Query(e =>
            {
                e.GroupId = groupId;
                e.CampaignId = campaignId;
                e.DisciplineId = disciplineId;
            }), afterRun: async () =>
        {
            await Task.Delay(TimeSpan.FromSeconds(1));
        }, onEmpty: () =>
        {
            // The form alerts and closes only when the list is empty and no discipline id was
            // given. With a preset id it goes on even if nothing was loaded.
            if (_disciplines.Items.Count == 0
                && disciplineId.IsEmpty())

            {
                App.ShowAlert(Lang.No_discipline_found__please_add_some_disciplines_for_this_group_first_);
                App.CloseForm(this);

                return;
            }
            App.Run(_activities, () =>App.Get<ActivityClient>().All(App.Settings.Account.SchoolId), onEmpty: async () =>
            {
                // An empty activity list always closes the form, whether or not an activityId was
                // given.
                if (_activities.Items.Count == 0)

                {
                    App.ShowAlert(Lang.AddClasse_No_activity_found__please_add_some_activities_);
                    App.CloseForm(this);

                    return;
                }                 

                // Without an existing class the defaults are 4 weekly hours, a 4-hour daily
                // maximum, 30-minute sessions and a morning preference. A missing discipline or
                // activity id falls back to the first item in that list.
                ClassModel existingClass = null;

                // If yes both disciplineId and activityId was provided
                // check if the class already exists in the study plan
                if (disciplineId.NotEmpty() && activityId.NotEmpty())
                {
                    // existingClass stays null unless this lookup returns a class.
                    existingClass = await App.Get<ClassClient>().Get(disciplineId, activityId).NoThrow();

                    if (existingClass is not null)
                    {
                        // The int casts truncate, so a TotalTime of 4.5 h shows 4 and a MaxDaily
                        // of 2 h 45 min shows 2. The session spinner is in minutes, so 90 minutes
                        // shows 90.
                        _total_hours_per_week.Value = (int)existingClass.TotalTime.TotalHours;
                        _max_hours_per_day.Value = (int)existingClass.MaxDaily.TotalHours;
                        _min_session_duration.Value = (int)existingClass.SessionDuration.TotalMinutes;
                    }
                }

                // merge with the existing class
                _form.DataContext = new CreateClassForm()
                {
                    GroupId = groupId,
                    DisciplineId = disciplineId ?? (_disciplines.Items.GetItemAt(0) as DisciplineModel)!.Id,
                    CampaignId = campaignId,
                    ActivityId = activityId ?? (_activities.Items.GetItemAt(0) as ActivityModel)!.Id,
                    TotalTime = existingClass?.TotalTime ?? TimeSpan.FromHours(4),
                    MaxDaily = existingClass?.MaxDaily ?? TimeSpan.FromHours(4),
                    SessionDuration = existingClass?.SessionDuration ?? TimeSpan.FromMinutes(30),
                    TimePreference = existingClass?.TimePreference ?? TimePreference.Morning
                };
            });
        });
    }

    // Implement IViewFor's ViewModel property required by ReactiveUI
    public object? ViewModel
    {
        // The view acts as its own view model for ReactiveUI, and assignments are ignored.
        get => this;
        set { }
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        // Nothing is sent until the discipline and activity loads have set a CreateClassForm.
        if (_form.DataContext is not CreateClassForm context) return;
        try
        {
            // The spinner values replace the form's times, and an empty spinner counts as 0. For
            // example, 6 in the weekly field becomes 6 h per week. An hour spinner that still shows
            // the whole hours of the form's time keeps that time. The `with` copy leaves the
            // DataContext unchanged.
            await App.Get<ClassClient>().AddAsync(context with
            {
                TotalTime = _total_hours_per_week.Value == (int)context.TotalTime.TotalHours
                    ? context.TotalTime
                    : TimeSpan.FromHours(_total_hours_per_week.Value ?? 0),
                MaxDaily = _max_hours_per_day.Value == (int)context.MaxDaily.TotalHours
                    ? context.MaxDaily
                    : TimeSpan.FromHours(_max_hours_per_day.Value ?? 0),
                SessionDuration = TimeSpan.FromMinutes( _min_session_duration.Value ?? 0),
                TimeUnit = Platform.Standard.Models.Definition.Dates.TimeUnit.ByWeek
            });
            // The dialog closes only after AddAsync completes. A failure goes to the catch block,
            // which shows the error and leaves the form open for another try.
            DialogHost.CloseDialogCommand.Execute(context, this);
        }
        catch (Exception exception)
        {
            await App.ShowError(exception, true);
        }
    }
}
