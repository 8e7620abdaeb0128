/*
 * Creates a room, or edits the one whose id is given, filling the building list and the activity
 * checkboxes from the room and activity clients. For an existing room, ticking an activity is sent
 * to the server at once. For a new room, only _activities records the tick, and Executed copies
 * that list into the room before saving.
 */
using galneTra.App.Sdk.Campus;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Campus.Buildings;
using galneTra.Platform.ViewModels.Campus.Buildings.Forms;
using galneTra.Platform.ViewModels.Campus.Rooms;
using galneTra.Platform.ViewModels.Campus.Rooms.Forms;
using galneTra.Platform.ViewModels.Into.Forms;
using galneTra.Platform.ViewModels.Studies.Activities;
using galneTra.Platform.WPF.Shared.Telemetry;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.UI.Desktop.Components.Base;

namespace galneTra.UI.Desktop.Views.Pedagogy.Campus;

/// <summary>
/// Interaction logic for AddRoom.xaml
/// </summary>
public partial class AddRoom : FormBase<AddRoom>
{
    /// <summary>
    /// Ids of the activities ticked for this room; for an edited room it starts as those already in
    /// the room.
    /// </summary>
    private List<Id> _activities = new();

    public AddRoom(Id id = default)
    {
        InitializeComponent();
        Tracky.TrackPageView(this);

        Title = galneTra.Platform.Geo.Standard.Lang.Room;

        _buildings.ItemsSource = new ObservableCollection<string>();
        App.Run(() => App.Get<RoomClient>().Buildings(App.Settings.Account.SchoolId),
            item =>
            {
                // Building names are kept unique, so two buildings sharing a name appear once.
                if (!((IList)_buildings.ItemsSource).Contains(item.Name))
                {
                    ((IList)_buildings.ItemsSource).Add(item.Name);
                }
            }, async () =>
            {
                _buildings.SelectedValue = ((IList)_buildings.ItemsSource).Cast<string>().FirstOrDefault();
                // An empty id means a new room: a blank model with capacity 35 in the account's
                // school.
                if (id.IsEmpty)
                {
                    App.Run(_activities_ctrl, () => App.Get<ActivityClient>().All(App.Settings.Account.SchoolId, false, false, false, false, false, false, id));
                    _form.DataContext = new RoomModel { Name = string.Empty, Building = new BuildingModel { SchoolId = App.Settings.Account.SchoolId }, Capacity = 35 };
                    return;
                }

                SubTitle = galneTra.Platform.Geo.Standard.Lang.Editing;

                var activities = (await App.Get<ActivityClient>().All(App.Settings.Account.SchoolId, false, false, false, false, false, false, id).ToListAsync());
                _activities_ctrl.ItemsSource = activities;
                // Checkboxes bind IsInRoom one way, so this list mirrors their starting state and
                // clicks update it afterwards.
                _activities = activities.Where(e => e.IsInRoom).Select(e => e.Id).ToList();

                var room = await App.Get<RoomClient>().ByIdAsync(id);

                _buildings.SelectedValue = room.Building.Name;
                // An existing room's building is locked, so its building cannot be changed here.
                _buildings.IsEnabled = _buildings.IsEditable = false;
                // The building is replaced by a model carrying only its Id and Name.
                room.Building = new BuildingModel { Id = room.Building.Id, Name = room.Building.Name };

                _form.DataContext = room;
            });
    }

    private async void AddItem_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick<AddRoom>(this, nameof(AddItem_OnClick));

        if (!(sender is CheckBox item))
        {
            return;
        }

        var room = (RoomModel)_form.DataContext;
        var activityId = ((ActivityModel)item.DataContext).Id;
        // Example: on a new room, ticking A, ticking B, then unticking A leaves _activities as [B]
        // with no server calls.
        if (item.IsChecked == true)
        {
            _activities.Add(activityId);
            if (!room.Id.IsEmpty)
            {
                await App.GetOrDefault<ActivityClient>().Add(activityId, room.Id);
            }
        }
        else
        {
            _activities.Remove(activityId);
            if (!room.Id.IsEmpty)
            {
                await App.GetOrDefault<ActivityClient>().Delete(activityId, room.Id);
            }
        }
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        var room = (RoomModel)_form.DataContext;

        // Only a new room takes its building name and activities from the form; an existing room's
        // activities were already saved on each click. The combo box is editable, so Text can be a
        // newly typed building name.
        if (room.Id.IsEmpty)
        {
            room.Building.Name = _buildings.Text ?? _buildings.SelectedValue?.ToString();
            room.Activities = _activities.Select(v => new ActivityModel { Id = v }).ToObservableCollection();
        }

        await Save<RoomClient, RoomModel>(_form);
    }
}
