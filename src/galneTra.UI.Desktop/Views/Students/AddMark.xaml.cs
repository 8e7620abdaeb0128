/*
 * Records a mark for one student by hand. The constructor loads the student's disciplines, and
 * only after that finishes does it load the activities of the current account's school. If either
 * list comes back empty, it shows an alert and closes the form; otherwise it preselects the first
 * discipline and the first activity. Choosing a discipline fetches its grading system, and the
 * save command stays disabled until that system and both ids are present.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using ReactiveUI;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Branches.GradingSystems;
using galneTra.Platform.ViewModels.Evaluations.Marks.Forms;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;
using galneTra.Platform.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared;
using galneTra.Platform.ViewModels.Studies.Activities;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;
using static galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.UI.Desktop.Views.Students;

[ObservableObject]
public partial class AddMark : FormBase<AddMark>, IViewFor
{
    /// <summary>
    /// The constructor fills the Child collection through an IList cast, and the view groups the
    /// items by their Name property.
    /// </summary>
    [ObservableProperty] private CollectionViewSource _disciplines = new() 
    {
        GroupDescriptions = { new PropertyGroupDescription("Name") },
        Source = new ObservableCollection<Child>()
    };
    
    [ObservableProperty] private Id _disciplineId;
    [ObservableProperty] private Id _activityId;
    [ObservableProperty] private DateTime _evaluationDate = DateTime.Today;
    [ObservableProperty] private GroupModel? _discipline = default!;
    [ObservableProperty] private string? _description = default!;
    [ObservableProperty] private double _score;
    [ObservableProperty] private double _gradeScore;
    
    [ObservableProperty]
    private GradingSystemModel? _gradingSystem;
    
    /// <summary>
    /// Set once by the constructor and sent as the student of the new mark.
    /// </summary>
    private readonly Id _studentId;
    
    public AddMark(Id studentId)
    {
        _studentId = studentId;
        InitializeComponent();
        Tracky.TrackPageView(this);
        Title = Add_Mark_Manually;
        SubTitle = Marks_are_added_by_directly_marking_scheduled_group_exams_or_manually_;
        
        
        // Activities are requested only in the disciplines' onCompleted callback, so a student
        // without disciplines closes the form before any activity request is made.
        App.Run(() => App
                .Get<DisciplineClient>().ByGroups(e => e.StudentId = studentId), item =>
            {
                foreach (var discipline in item.Children)
                {
                    ((IList)Disciplines.Source).Add(discipline);
                }
            }, onCompleted: () =>
            {
                // This counts the bound list control's items, not the source collection.
                if (_disciplines_items.Items.Count == 0)
                {
                    App.ShowAlert(
                        No_discipline_found_for_this_student__Please_enroll_the_student_in_a_group_first_, null);
                    App.CloseForm(this);
                    return;
                }
                
                App.Run<ActivityModel>(_activities, () => App
                    .Get<ActivityClient>().All(((CreateAccountForm)App.Settings.Account).SchoolId),
                    onCompleted: async () =>
                {
                    if (_activities.Items.Count == 0)
                    {
                        App.ShowAlert(
                            AddClasse_No_activity_found__please_add_some_activities_, null);
                        App.CloseForm(this);
                        return;
                    }
                
                    // The ids stay empty until both lists have loaded, which keeps CanExecute
                    // false during loading.
                    DisciplineId = ((Child)_disciplines_items.Items.GetItemAt(0)).Id;
                    ActivityId = ((ActivityModel)_activities.Items.GetItemAt(0)).Id;
                });
            });
    }
    
    public object ViewModel
    {
        // The form serves as its own view model, and the setter ignores any assigned value.
        get => this;
        set { }
    }
    
    private void Disciplines_items_OnSelectionChanged(object sender, SelectionChangedEventArgs arg)
    {
        // AddedItems is empty on deselection, and only Child entries count; in either case the
        // current grading system is kept.
        var discipline = arg.AddedItems.OfType<Child>().FirstOrDefault();
        if (discipline is null) return;
        
        App.Run(() => App.Get<GradingSystemClient>()
            .Get(e => e.GroupId = discipline.IconId), item =>
        {
            // Score and description are cleared in the same callback that sets the new grading
            // system, so values entered for the previous discipline do not carry over.
            Score = default;
            Description = string.Empty;
            GradingSystem = item;
        });
    }

    protected override void CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = _disciplines_items.Items.Count > 0 &&
                       _activities.Items.Count > 0 &&
                       _gradingSystem is not null &&
                       !_activityId.IsEmpty &&
                       !_disciplineId.IsEmpty;
        // Base is consulted only when every local check passes; if any check fails, the command
        // stays disabled.
        if (e.CanExecute) base.CanExecute(sender, e);
    }

    /// <summary>
    /// Because this is async void, every failure is caught below, and the error is shown while the
    /// form stays open.
    /// </summary>
    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        Tracky.TrackClick(this);

        try
        {
            var request = App.Get<MarkClient>();
            // The score sent is _gradeScore, and the evaluation date becomes the StartOn of the
            // schedule's RRule.
            await request.AddAsync(new()
            {
                StudentId = _studentId,
                Score = _gradeScore,
                Description = _description,
                Schedule = new()
                {
                    DisciplineId = _disciplineId,
                    ActivityId = _activityId,
                    RRule = new()
                    {
                        StartOn = _evaluationDate,
                    }
                }
            });

            // Runs only after AddAsync completes without throwing.
            App.CloseForm();
        }
        catch (Exception ex)
        {
            await App.ShowError(ex);
        }
    }
}
