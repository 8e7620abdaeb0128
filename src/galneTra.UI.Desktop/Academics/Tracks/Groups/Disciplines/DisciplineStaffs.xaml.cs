/*
 * Shows the staff linked to one discipline and lets the user add or remove them. Assigning
 * DisciplineId drives everything: each change recomputes the add button's visibility, and only a
 * non-empty id triggers Refresh, which reloads _staffs through DisciplineClient and sets the state
 * panel. Add and delete both call Specialty with a flag and then Refresh, so the list always comes
 * from a fresh fetch.
 */
using System;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using ReactiveUI;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Lessons;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Studies;
using galneTra.UI.Desktop.Platform.Staffs;

namespace galneTra.UI.Desktop.Academics.Tracks.Groups.Disciplines;

[ObservableObject]
public partial class DisciplineStaffs : IViewFor
{
    [ObservableProperty] private Id? _disciplineId;
    /// <summary>
    /// Only written through IsReadOnly; the click handlers check it again even when the button is
    /// visible.
    /// </summary>
    private bool  _isReadOnly;

    public DisciplineStaffs()
    {
        this.InitializeComponent();
        this.TrackPageView();
        // The Where lambda also updates the button for empty ids, which it then filters out, so
        // clearing the discipline hides the button without fetching.
        this.WhenAnyValue(e => e.DisciplineId)
            .Where(e =>
            {
                _add_staff.Visibility = !_isReadOnly && e.NotEmpty()
                    && App.Has<LessonModel>(EntityAction.Add) ?
                        Visibility.Visible : Visibility.Collapsed;
                return e.NotEmpty();
            })
            .Subscribe(_ => this.Refresh());
    }

    public bool IsReadOnly
    {
        set
        {
            // The value being set is used instead of _isReadOnly, because the field is only
            // updated after this line.
            _add_staff.Visibility = !value && DisciplineId.NotEmpty()
                && App.Has<LessonModel>(EntityAction.Add) ?
                    Visibility.Visible : Visibility.Hidden;
            _isReadOnly = value;
        }
    }

    public object? ViewModel
    {
        get => this.DataContext;
        set => this.DataContext = value;
    }

    public void Refresh()
    {
        // An empty id skips the fetch and shows a prompt to select a discipline.
        if (DisciplineId.IsEmpty())
        {
            _state.UxState = UxState.Empty;
            _state.TitleText = R.Please_select_a_discipline;
        }
        else
        {
            App.Run<StaffModel>(_staffs, () => App.Get<DisciplineClient>().Staffs(DisciplineId), fetchCompleted: _ => _state.UxState = UxState.Default,
                fetchOnSuccess: _ =>
                {
                    _add_staff.Visibility = !_isReadOnly && DisciplineId.NotEmpty()
                            && App.Has<LessonModel>(EntityAction.Add) ?
                        Visibility.Visible : Visibility.Hidden;
                    // For example, a fetch that returns zero staff shows the Empty state, and one
                    // that returns three shows Edit.
                    _state.UxState = _staffs.Items.Count == 0 ? UxState.Empty : UxState.Edit;
                    if (_state.UxState == UxState.Empty && DisciplineId.IsEmpty())
                        _state.TitleText = R.Please_select_a_discipline;
                }
            );
        }
    }

    private async void Add_OnClick(object sender, RoutedEventArgs a)
    {
        if (_isReadOnly)
            return;
        this.TrackClick();
        // The picker returns the chosen staff id in Parameter; a cancelled or empty result changes
        // nothing.
        await App.ShowForm(new StaffPicker(R.Select_a_teacher), async e =>
        {
            if (e.IsCancelled)
                return;
            var staffId = e.Parameter as Id?;
            if (staffId.IsEmpty())
                return;
            // true links the staff to the discipline; the delete handler passes false to unlink.
            await App.Get<DisciplineClient>().Specialty(staffId, DisciplineId, true);
            this.Refresh();
        });
    }

    private async void Delete_OnClick(object sender, RoutedEventArgs a)
    {
        if (_isReadOnly)
            return;
        this.TrackClick();
        // The row's StaffModel is reached through the context menu's placement target, a Border
        // whose DataContext is the model.
        if (((sender as MenuItem)?.Parent as ContextMenu)?.PlacementTarget is not
            Border { DataContext: StaffModel model })
            return;
        await App.Get<DisciplineClient>().Specialty(model.Id, DisciplineId, false);
        this.Refresh();
    }
}
