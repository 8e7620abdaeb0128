/*
 * Records a mark for one student by hand. The constructor loads the student's disciplines into a
 * grouped view, and only after that list is filled does it load the school's activities. If either
 * list is empty, it alerts the user and closes the form; otherwise it preselects the first
 * discipline and activity. Choosing a discipline fetches its grading system and clears the score
 * and description. The save command posts a mark whose schedule starts on the chosen evaluation
 * date.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches.GradingSystems;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Evaluations.Marks;
using galneTra.Academics.ViewModels.Evaluations.Marks.Forms;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using ReactiveUI;
using R = galneTra.Academics.ViewModels.Resources.R;

namespace galneTra.UI.Desktop.Academics.Students;

[ObservableObject]
public partial class AddMark : FormBase<AddMark, MarkClient, MarkModel, MarkCreateForm, MarkUpdateForm>, IViewFor
{
    /// <summary>
    /// Fixed at construction and sent as the mark's StudentId on save.
    /// </summary>
    private readonly Id _studentId;

    [ObservableProperty] [NotNull] private Id _activityId;

    [ObservableProperty] [NotNull] private string? _description;

    [ObservableProperty] [NotNull] private GroupModel? _discipline;

    [ObservableProperty] [NotNull] private Id _disciplineId;

    /// <summary>
    /// Items are grouped by Child.Name; the source list starts empty and is filled by the
    /// constructor's discipline query.
    /// </summary>
    [ObservableProperty]
    [NotNull]
    private CollectionViewSource? _disciplines = new()
    {
        GroupDescriptions = { new PropertyGroupDescription(nameof(Child.Name)) },
        Source = new ObservableCollection<Child>()
    };

    /// <summary>
    /// Defaults to today and becomes the start date of the schedule recurrence on save.
    /// </summary>
    [ObservableProperty] private DateTime _evaluationDate = DateTime.Today;

    [ObservableProperty] private double _gradeScore;

    [ObservableProperty] [NotNull] private GradingSystemModel? _gradingSystem;

    [ObservableProperty] private double _score;

    #region Initialization

    public AddMark(Id studentId)
    {
        _studentId = studentId;
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        Title = R.Add_Mark_Manually;
        _description = R.Marks_are_added_by_directly_marking_scheduled_group_exams_or_manually_;

        App.Run<HierarchicalModel>
        (
            () => App.Get<DisciplineClient>().ByGroups(e => e.StudentId = studentId),
            item =>
            {
                // Each returned hierarchy contributes its children as selectable disciplines.
                foreach (var child in item.Children)
                    ((IList)_disciplines.Source).Add(child);
            },
            () =>
            {
                // This check sits in the completion callback, so it runs after every result has
                // been added to the list.
                if (_disciplines_items.Items.Count == 0)
                {
                    App.ShowAlert(R.No_discipline_found_for_this_student__Please_enroll_the_student_in_a_group_first_);
                    App.CloseForm(this);
                    return;
                }

                // Activities are loaded only after disciplines are known to exist, so the form can
                // close on the first missing list.
                App.Run<ActivityModel>
                (
                    _activities,
                    () => App.Get<ActivityClient>().All(false, false, true, false, false, false,
                        e => e.SchoolId = App.Settings.Workspace.SchoolId),
                    null,
                    null,
                    null,
                    async _ =>
                    {
                        if (_activities.Items.Count == 0)
                        {
                            App.ShowAlert(R.AddClasse_No_activity_found__please_add_some_activities_);
                            App.CloseForm(this);
                            return;
                        }

                        // Assigning the backing fields instead of the generated properties raises
                        // no property-change notification for these initial values.
                        _disciplineId = ((Child)_disciplines_items.Items.GetItemAt(0)).Id;
                        _activityId = ((ActivityModel)_activities.Items.GetItemAt(0)).Id;
                    }
                );
            }
        );
    }

    #endregion

    #region IViewFor Members

    /// <summary>
    /// The form acts as its own view model, and assignments to this property are ignored.
    /// </summary>
    public object? ViewModel
    {
        get => this;
        set { }
    }

    #endregion

    #region Disciplines_items

    private void Disciplines_items_OnSelectionChanged(object sender, SelectionChangedEventArgs arg)
    {
        // Returns when the change only removed a selection, or when the added item is not a Child.
        if (arg.AddedItems.OfType<Child>().FirstOrDefault() is not { } discipline)
            return;

        App.Run<GradingSystemModel>
        (
            () => App.Get<GradingSystemClient>().Get(e => e.GroupId = discipline.IconId),
            item =>
            {
                // Clears the previous entry so values typed under the old grading system do not
                // carry over.
                Score = 0;
                Description = string.Empty;
                GradingSystem = item;
            }
        );
    }

    #endregion

    protected override void CanExecute(object? sender, CanExecuteRoutedEventArgs? e)
    {
        // The command stays disabled until both lists are non-empty, a grading system has been
        // loaded and both ids are set, so a save cannot be sent without a discipline, an activity
        // or a grading system.
        if (e != null)
            e.CanExecute = _disciplines_items.Items.Count > 0
                           && _activities.Items.Count > 0
                           && GradingSystem != null
                           && !ActivityId.IsEmpty
                           && !DisciplineId.IsEmpty;

        // The base rules are consulted only after these checks pass, so they can further disable
        // the command but never enable it.
        if (e is { CanExecute: true }) base.CanExecute(sender, e);
    }

    protected override async void Executed(object? sender, ExecutedRoutedEventArgs? e)
    {
        WpfLogger.TrackClick(this);
        try
        {
            UxState = galneTra.Platform.Standard.Models.Shared.Enums.UxState.Loading;
            // The mark's score is taken from GradeScore, and the discipline, activity and date are
            // nested in a new schedule.
            await App.Get<MarkClient>().AddAsync
            (
                new MarkCreateForm
                {
                    StudentId = _studentId,
                    Score = GradeScore,
                    Description = Description,
                    Schedule = new ScheduleCreateForm
                    {
                        DisciplineId = DisciplineId,
                        ActivityId = ActivityId,
                        RRule = new RRuleCreateForm
                        {
                            StartOn = EvaluationDate
                        }
                    }
                }
            );

            // The form closes only after the add call completes without throwing.
            App.CloseForm();
        }
        catch (Exception exception)
        {
            await App.ShowError(exception);
        }
        finally
        {
            // Runs after both outcomes, so the form leaves the loading state whether the save
            // succeeded or failed.
            UxState = galneTra.Platform.Standard.Models.Shared.Enums.UxState.Success;
        }
    }
}
