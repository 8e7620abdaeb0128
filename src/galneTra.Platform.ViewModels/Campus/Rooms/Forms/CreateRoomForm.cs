/*
 * Extends the room update form with create forms for the building, the availability and the
 * activities.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.ViewModels.Campus.Buildings.Forms;
using galneTra.Platform.ViewModels.Scheduling.Availabilities.Forms;
using galneTra.Platform.ViewModels.Studies.Activities.Forms;

namespace galneTra.Platform.ViewModels.Campus.Rooms.Forms;

public record CreateRoomForm : UpdateRoomForm
{
    /// <summary>
    /// These hide the base's update-form Building and Availability. Each value is stored apart from
    /// the base one, so setting one side leaves the other unchanged.
    /// </summary>
    public CreateBuildingForm?                                    Building     { get; set; }
    public CreateAvailabilityForm?                                Availability { get; set; }
    public ObservableCollection<CreateActivityForm>? Activities   { get; set; } = new();
}
