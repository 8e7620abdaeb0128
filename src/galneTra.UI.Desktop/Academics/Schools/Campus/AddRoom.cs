/*
 * Creates a new room or edits an existing one, depending on whether the constructor gets an empty
 * id. The constructor fills the building combo box, then either starts a blank form or loads the
 * room and its activities. Checking an activity updates _activities and, for a saved room, links
 * or unlinks it at once. Executed copies the building and activities into a new room's form before
 * Save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Campus.Buildings;
using galneTra.Academics.ViewModels.Campus.Buildings.Forms;
using galneTra.Academics.ViewModels.Campus.Rooms;
using galneTra.Academics.ViewModels.Campus.Rooms.Forms;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.ViewModels.Studies.Activities.Forms;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Campus;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;

namespace galneTra.UI.Desktop.Academics.Schools.Campus;

public partial class AddRoom : FormBase<AddRoom, RoomClient, RoomModel, RoomCreateForm, RoomUpdateForm>
{
    public AddRoom(Id id = default)
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        Title = galneTra.Academics.ViewModels.Resources.R.Room;
        Description = galneTra.Academics.ViewModels.Resources.R.Room_Description;
        _buildings.ItemsSource = new ObservableCollection<string>();

        // Each name is added only if it is not already listed, so the combo box shows each
        // building name once. The final callback selects the first name, or null when there are
        // none.
        App.Run<BuildingModel>(() => App.Get<RoomClient>().Buildings(e =>
        {
            e.SchoolId = App.Settings.Workspace.SchoolId;
        }), item =>
        {
            if (!((IList)_buildings.ItemsSource).Contains((item as BuildingUpdateForm)!.Name))
                ((IList)_buildings.ItemsSource).Add((item as BuildingUpdateForm)!.Name);
        }, async () =>
        {
            _buildings.SelectedValue = ((IList)_buildings.ItemsSource).Cast<string?>().FirstOrDefault();

            // An empty id means create mode: activities are listed with the empty room id, and the
            // form starts with no name, the workspace school and a capacity of 35.
            if (id.IsEmpty)
            {
                App.Run(_activities_ctrl, () => App.Get<ActivityClient>().All(e =>
                {
                    e.SchoolId = App.Settings.Workspace.SchoolId;
                    e.RoomId = id;
                }));
                _form.DataContext = new RoomCreateForm { Name = null, Building = new() { SchoolId = App.Settings.Workspace.SchoolId }, Capacity = 35 };
                return;
            }

            SubTitle = Lang.Editing;
            List<ActivityModel> activities = await App.Get<ActivityClient>().All(e =>
            {
                e.SchoolId = App.Settings.Workspace.SchoolId;
                e.RoomId = id;
            }).ToListAsync();
            _activities_ctrl.ItemsSource = activities;
            // Only activities already in the room start out as chosen.
            _activities = activities.Where(e => e.IsInRoom).Select(e => e.Id).ToList();
            RoomModel room = await App.Get<RoomClient>().ByIdAsync(id);
            _buildings.SelectedValue = room.Building.Name;
            // The building cannot be changed while editing, and Building is rebuilt with only its
            // Id and Name before Reset and binding.
            _buildings.IsEnabled = _buildings.IsEditable = false;
            room.Building = new() { Id = room.Building.Id, Name = room.Building.Name };
            room.Reset();
            _form.DataContext = room;
        });
    }

    /// <summary>
    /// Ids of the activities chosen for the room. A new room sends them with its create form, while
    /// for a saved room the list only mirrors the links made on each click.
    /// </summary>
    private List<Id> _activities = new();

    #region
    private async void AddItem_OnClick(object sender, RoutedEventArgs e)
    {
        WpfLogger.TrackClick(this, nameof(AddItem_OnClick));

        if (sender is not CheckBox c)
            return;

        RoomCreateForm? form = _form.DataContext as RoomCreateForm;
        Id item = (c.DataContext as ActivityModel)?.Id ?? Id.Empty;

        if (form is null || item.IsEmpty)
            return;

        try
        {
            if (c.IsChecked == true)
            {
                _activities.Add(item);

                // A non-empty form Id means the room is already saved, so the link is made at
                // once; otherwise it waits for Executed.
                if (!form.Id.IsEmpty)
                    await App.GetOrDefault<ActivityClient>().Add(item, form.Id);
            }
            else
            {
                _activities.Remove(item);

                if (!form.Id.IsEmpty)
                    await App.GetOrDefault<ActivityClient>().Delete(item, form.Id);
            }
        }
        catch (Exception ex)
        {
            // A failed link or unlink is logged and shown, and the checkbox and _activities go
            // back to the previous state.
            WpfLogger.Log(ex);
            // IsChecked still holds the new state here. For example, a failed check removes the id
            // and unchecks the box.
            bool wasChecked = c.IsChecked == true;
            if (wasChecked)
                _activities.Remove(item);
            else
                _activities.Add(item);
            c.SetCurrentValue(CheckBox.IsCheckedProperty, !wasChecked);
            await App.ShowError(ex);
        }
    }
    #endregion

    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (_form.DataContext is RoomCreateForm room)
        {
            if (room.Id.IsEmpty)
            {
                // A typed building name wins whenever Text is non-null, and the selected value is
                // only a fallback.
                room.Building.Name = _buildings.Text ?? _buildings.SelectedValue?.ToString();
                // Each chosen activity is sent as a form carrying only its Id. A saved room skips
                // this step because its links were already made on click.
                room.Activities = _activities.Select(activityId => new ActivityCreateForm
                {
                    Id = activityId
                }).ToObservableCollection();
            }
        }

        await Save(_form);
    }
}
