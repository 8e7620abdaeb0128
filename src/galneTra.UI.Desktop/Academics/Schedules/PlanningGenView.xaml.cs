/*
 * A WPF form for one group that gathers the inputs for automated schedule generation. It loads the
 * group's classes first, then the workspace's staff, then the school's rooms, and calls SelectAll
 * on the teacher and room lists. Selection handlers copy those list selections into two id sets.
 * When the command runs, the sets and the date range become a GenerateScheduleForm shown in a
 * preview form. The view is its own ViewModel and DataContext, and adding or editing a class
 * reloads only the classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels.Campus.Rooms;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Academics.ViewModels.Studies.Classes;
using galneTra.Academics.ViewModels.Studies.Classes.Forms;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Campus;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Security;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.UI.Desktop.Academics.StudyPlans;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using ReactiveUI;
using galneTra.Academics.Calendar;

namespace galneTra.UI.Desktop.Academics.Schedules;

[ObservableObject]
public partial class PlanningGenView : FormBase<PlanningGenView, AccountClient, AccountModel, AccountCreateForm, AccountUpdateForm>, IViewFor
{
  #region Fields

  /// <summary>
  /// Ids of the chosen teachers, kept in step by Teachers_OnSelectionChanged; a set, so a repeated
  /// add event leaves one entry.
  /// </summary>
  private readonly HashSet<Id> _selectedTeachers = new();
  private readonly HashSet<Id> _selectedRooms = new();
  [ObservableProperty] private Id _ownerId;
  /// <summary>
  /// Defaults to the current week, from StartOfWeek of today to EndOfWeek.
  /// </summary>
  [ObservableProperty] private DateTime _startOn = DateTime.Today.StartOfWeek();
  [ObservableProperty] private DateTime _endsOn = DateTime.Today.EndOfWeek();

  /// <summary>
  /// The registered ViewModel type is this view itself, which matches DataContext being set to
  /// this.
  /// </summary>
  public static readonly DependencyProperty ViewModelProperty =
    DependencyProperty.Register(nameof(ViewModel), typeof(PlanningGenView), typeof(PlanningGenView), new PropertyMetadata(null));

  #endregion

  #region Properties

  public PlanningGenView ViewModel
  {
    get => (PlanningGenView)GetValue(ViewModelProperty);
    set => SetValue(ViewModelProperty, value);
  }

  object IViewFor.ViewModel
  {
    get => ViewModel;
    // Assigning anything other than a PlanningGenView throws InvalidCastException.
    set => ViewModel = (PlanningGenView)value;
  }

  #endregion

  #region Constructors

  public PlanningGenView(Id ownerId)
  {
    // Set before Refresh, because the class query filters on OwnerId.
    _ownerId = ownerId;
    InitializeComponent();
    WpfLogger.TrackPageView(this);
    DataContext = this;

    Title        = R.Schedule_Generation;
    SubTitle     = R.Add_classes_and_time_limits_for_automated_scheduling_and_planning;
    // Full load: classes, then teachers, then rooms.
    Refresh(false);
  }

  #endregion

  #region Event Handlers

  private async void Add_Class_OnClick(object sender, RoutedEventArgs a)
  {
    await App.ShowForm(new AddClass(OwnerId), async args =>
    {
      // Null args count as not cancelled, so the classes still reload.
      if (args?.IsCancelled ?? false) return;
      Refresh(true);
    });
  }

  private async void Class_OnMouseDown(object sender, MouseButtonEventArgs e)
  {
    // Acts only on a left double-click whose sender's DataContext is a ClassModel.
    if (e is {ChangedButton: MouseButton.Left, ClickCount: 2}  &&
        sender is FrameworkElement {DataContext: ClassModel item})
    {
      e.Handled = true;
      // Opens AddClass with that class's discipline and activity ids, where the Add button passes
      // only the owner.
      await App.ShowForm(new AddClass(OwnerId, item.DisciplineId, item.ActivityId), async args =>
      {
        if (args?.IsCancelled ?? false) return;
        Refresh(true);
      });
    }
  }

  private void Teachers_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
  {
    WpfLogger.TrackClick(this);
    e.Handled = true;

    // Added items are applied before removed ones, so an id in both lists ends up removed.
    foreach (var item in e.AddedItems.OfType<StaffModel>())   _selectedTeachers.Add(item.Id);
    foreach (var item in e.RemovedItems.OfType<StaffModel>()) _selectedTeachers.Remove(item.Id);
  }

  private void Rooms_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
  {
    WpfLogger.TrackClick(this);
    e.Handled = true;

    foreach (var item in e.AddedItems.OfType<RoomModel>())   _selectedRooms.Add(item.Id);
    foreach (var item in e.RemovedItems.OfType<RoomModel>()) _selectedRooms.Remove(item.Id);
  }

  protected override void CanExecute(object sender, CanExecuteRoutedEventArgs e)
  {
    // Checks item counts rather than selections, so the command can be enabled with no teacher or
    // room selected.
    e.CanExecute = _classes.Items.Count > 0 && _teachers.Items.Count > 0 && _rooms.Items.Count > 0;
  }

  protected override async void Executed(object sender, ExecutedRoutedEventArgs a)
  {
    WpfLogger.TrackClick(this);
    await App.ShowForm(new PlanningPreview(new GenerateScheduleForm
    {
      GroupId   = OwnerId,
      StartOn   = StartOn,
      EndsOn    = EndsOn,
      Teachers  = _selectedTeachers.Select(e => new ScheduleConstraint(e)).ToObservableCollection(),
      Rooms     = _selectedRooms.Select(e => new ScheduleConstraint(e)).ToObservableCollection()
    }), async args =>
    {
      // Closes this form only when the preview returns a boxed true; null args or any other
      // parameter leave it open.
      if (args?.Parameter as bool? ?? false) App.CloseForm(this, args.Parameter);
    });
  }

  #endregion

  #region Private Methods

  public async void Refresh(bool classOnly = false)
  {
    // Loading state is set before the class query, and the class result alone decides Empty or
    // Default.
    _state.UxState = UxState.Loading;
    App.Run(
      _classes,
      () => App.Get<ClassClient>().Query(e=> e.GroupId = OwnerId),
      onSuccess: a =>
      {
        _state.UxState = _classes.Items.Count == 0 ? UxState.Empty : UxState.Default;
        // With classOnly, teachers, rooms and their selections are left untouched.
        if (classOnly) return;

        // Each load starts only from the previous one's onSuccess, so a failed step skips the
        // rest. Take = 100 caps each list at 100 records.
        App.Run(
          _teachers,
          () => App.Get<StaffClient>()
                   .All(e => e.OrganizationId = App.Settings.Workspace.Id, e => e.Take = 100),
          onSuccess: d =>
          {
            _teachers.SelectAll();

            App.Run(
              _rooms,
              () => App.Get<RoomClient>()
                       .All(e => e.SchoolId = App.Settings.Workspace.SchoolId, e => e.Take = 100),
              onSuccess: _ => _rooms.SelectAll());
          });
      });
  }

  #endregion
}
