/*
 * Sets up a timetable generation request for one group, identified by the owner id. On load it
 * fetches the group's classes first, and only after those finish does it fetch the school's
 * teachers and then its rooms. Teachers and rooms start fully selected. Their selection events
 * keep two id sets current, and those sets, together with the bound date range, feed the preview
 * form. Accepting the preview closes this form.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.App.Sdk.Campus;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Bindings;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Campus.Rooms;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Platform.ViewModels.Studies.Classes;
using galneTra.Platform.ViewModels.Studies.Classes.Forms;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;
using galneTra.UI.Desktop.Views.Pedagogy.StudyPlans;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Pedagogy.Schedules;

[ObservableObject]
public partial class PlanningGenView : FormBase<PlanningGenView>, IViewFor
{
    public PlanningGenView(Id ownerId)
    {
        _ownerId = ownerId;

        // The owner id is stored before this call, so that Refresh and the date bindings see their
        // values once DataContext points at the form itself.
        InitializeComponent();
        this.TrackPageView();
        DataContext = this;

        Title = Platform.Geo.Standard.Lang.Schedule_Generation;
        SubTitle = Platform.Geo.Standard.Lang.Add_classes_and_time_limits_for_automated_scheduling_and_planning;

        Refresh();
    }

    private async void Add_Class_OnClick(object sender, RoutedEventArgs a)
    {
        // If the dialog returns null arguments, that counts as not cancelled. Either way, only the
        // class list is reloaded, so teacher and room selections survive.
        await App.ShowForm(new AddClass(_ownerId), async args =>
        {
            if (args?.IsCancelled ?? false) return;
            Refresh(true);
        });
    }

    private async void Class_OnMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Only a left-button double-click on an element bound to a ClassModel opens that class for
        // editing. Single clicks fall through to normal list selection.
        if (e.ChangedButton != MouseButton.Left || e.ClickCount != 2
            || sender is not FrameworkElement {DataContext: ClassModel model}) return;
        // Marking the event handled stops it from bubbling further up the visual tree.
        e.Handled = true;

        await App.ShowForm(new AddClass(_ownerId, model.DisciplineId, model.ActivityId), async args =>
        {
            if (args?.IsCancelled ?? false) return;
            Refresh(true);
        });
    }

    /// <summary>
    /// These hold the ids of the selected teachers and rooms. They change only through the
    /// selection handlers below, and the HashSet ignores repeated adds.
    /// </summary>
    private readonly HashSet<Id> _selectedTeachers = [];
    private readonly HashSet<Id> _selectedRooms = [];

    private void Teachers_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        this.TrackClick();
        e.Handled = true;

        // Adds are applied before removals. An item that appears only in RemovedItems is dropped,
        // even if it was never recorded.
        foreach (var item in e.AddedItems.OfType<StaffModel>())
        {
            _selectedTeachers.Add(item.Id);
        }

        foreach (var item in e.RemovedItems.OfType<StaffModel>())
        {
            _selectedTeachers.Remove(item.Id);
        }
    }

    private void Rooms_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        this.TrackClick();
        e.Handled = true;

        foreach (var item in e.AddedItems.OfType<RoomModel>())
        {
            _selectedRooms.Add(item.Id);
        }

        foreach (var item in e.RemovedItems.OfType<RoomModel>())
        {
            _selectedRooms.Remove(item.Id);
        }
    }

    protected override void CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // Generation is allowed once all three lists have loaded at least one item. This checks
        // loaded items, not how many teachers or rooms are selected.
        e.CanExecute = _classes.Items.Count > 0
            && _teachers.Items.Count > 0
            && _rooms.Items.Count > 0;
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs a)
    {
        this.TrackClick();

        // The request copies the current date range and turns each selected id into a
        // ScheduleConstraint.
        App.ShowForm(new PlanningPreview(new GenerateScheduleForm
        {
            GroupId = _ownerId,
            StartOn = _startOn,
            EndsOn = _endsOn,
            Teachers = _selectedTeachers.Select(e => new ScheduleConstraint(e)).ToObservableCollection(),
            Rooms = _selectedRooms.Select(e => new ScheduleConstraint(e)).ToObservableCollection()
        }), async args =>
        {
            // The form closes only when the preview hands back a Parameter of exactly true, and
            // that value is passed on to this form's caller.
            if (args?.Parameter is true) App.CloseForm(this, args.Parameter);
        });
    }

    [ObservableProperty] 
    private Id _ownerId;

    [ObservableProperty] 
    private DateTime _startOn = DateTime.Today.StartOfWeek();
    
    [ObservableProperty] 
    private DateTime _endsOn = DateTime.Today.EndOfWeek();

    public void Refresh(bool classOnly = false)
    {
        App.Run(_classes, () => App.Get<ClassClient>()
            .Query(e => e.GroupId = _ownerId), null, () =>
        {
            _state.UxState = UxState.Idle;
        }, null, () =>
        {
            _state.UxState = _classes.Items.Count == 0 ? UxState.Empty : UxState.Data;
            // A class-only refresh stops here, leaving the teacher and room lists and their
            // selections untouched.
            if (classOnly) return;

            App.Run(_teachers, () => App.Get<StaffClient>().All(e =>
            {
                e.SchoolId = App.Settings.Account.SchoolId;
            }, e => e.Take = 1000), null, null, null, () =>
            {
                // Selecting everything raises SelectionChanged, which fills the teacher id set.
                // Rooms are requested only after this point.
                _teachers.SelectAll();
                App.Run(_rooms, () => App.Get<RoomClient>().All(e =>
                {
                    e.SchoolId = App.Settings.Account.SchoolId;
                }, e => e.Take = 1000), null, null, null, () =>
                {
                    _rooms.SelectAll();
                });
            });
        });
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        // A value that is not a PlanningGenView throws an InvalidCastException here.
        set => ViewModel = (PlanningGenView)value;
    }

    public PlanningGenView ViewModel
    {
        get => (PlanningGenView)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(PlanningGenView), typeof(PlanningGenView), new PropertyMetadata(null));
}
