/*
 * Shows the teachers linked to the discipline in DisciplineId, and reloads them through Refresh
 * whenever that property changes. Refresh either shows a select-a-discipline prompt for an empty
 * id, or loads the list from the discipline client into the _staffs list box. After loading it
 * sets the _state overlay and the add button's visibility. The add and delete handlers change the
 * link on the server and then call Refresh again, and both stop early while the control is
 * read-only.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Studies.Lessons;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components;
using galneTra.UI.Desktop.Views.Staffs;
using ReactiveUI;
using System;
using System.Windows;
using System.Windows.Controls;

using Lang = galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.UI.Desktop.Views.Pedagogy.Disciplines
{
    [ObservableObject]
    public partial class DisciplineStaffs : UserControl, IViewFor, IActivatableView
    {

        /// <summary>
        /// Setter only: it hides the add button at once, and Refresh applies the same rule again
        /// after each load.
        /// </summary>
        public bool IsReadOnly
        {
            set
            {
                _add_staff.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                _isReadOnly = value;
            }
        }

        [ObservableProperty]
        private Id _disciplineId;
        private bool _isReadOnly;

        public DisciplineStaffs()
        {
            InitializeComponent();
            Tracky.TrackPageView(this);

            // WhenAnyValue emits the current value on subscribe, so Refresh also runs once during
            // construction, before any discipline is set.
            this.WhenAnyValue(e => e.DisciplineId)
                .Subscribe(_ => Refresh());
        }

        public void Refresh()
        {
            if (_disciplineId.IsEmpty)
            {
                _state.UxState = UxState.NoData;
                _state.TitleText = Lang.Please_select_a_discipline;
                return;
            }

            App.Run(_staffs, () => App.Get<galneTra.App.Sdk.Studies.DisciplineClient>().Staffs(_disciplineId),
                doneCallback: () => _state.UxState = UxState.COMPLETED,
                afterLoad: () =>
                {
                    // The button is hidden when the control is read-only, no discipline is set, or
                    // the user lacks the update right on LessonModel.
                    _add_staff.Visibility = _isReadOnly || _disciplineId.IsEmpty || !App.Has<LessonModel>(galneTra.Platform.Standard.Models.Processing.EntityAction.Update)
                                            ? Visibility.Collapsed
                                            : Visibility.Visible;
                    _state.UxState = _staffs.Items.Count == 0 ? UxState.NoData : UxState.Regular;
                    if (_state.UxState == UxState.NoData && _disciplineId.IsEmpty)
                    {
                        _state.TitleText = Lang.Please_select_a_discipline;
                    }
                });
        }

        private async void Add_OnClick(object sender, RoutedEventArgs a)
        {
            if (_isReadOnly)
            {
                return;
            }

            Tracky.TrackClick(this);
            App.ShowForm(new StaffPicker(Lang.Select_a_teacher), async e =>
                {
                    if (e.IsCancelled) { return; }
                    // The as cast yields null when the picker returns something other than an Id.
                    var staffId = e.Parameter as Id?;
                    if (staffId.IsEmpty()) { return; }
                    // The last argument true links the teacher to the discipline, and
                    // Delete_OnClick passes false to unlink.
                    await App.Get<galneTra.App.Sdk.Studies.DisciplineClient>().Specialty(staffId, _disciplineId, true);
                    Refresh();
                });
        }

        private async void Delete_OnClick(object sender, RoutedEventArgs a)
        {
            if (_isReadOnly)
            {
                return;
            }

            Tracky.TrackClick(this);
            // Walks from the clicked menu item to its context menu, then to the Border in the item
            // template it opened on, whose DataContext is the list item.
            var staff = ((Border)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext as StaffModel;
            if (staff == null) { return; }
            await App.Get<galneTra.App.Sdk.Studies.DisciplineClient>().Specialty(staff.Id, _disciplineId, false);
            Refresh();
        }

        public object ViewModel
        {
            get => DataContext;
            // The setter ignores the value, so ViewModel always reflects DataContext.
            set { }
        }
    }
}
