/*
 * Extends the room create form into a view model that adds its activity, availability, building
 * and activities as view models.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.ViewModels.Campus.Buildings;
using galneTra.Platform.ViewModels.Campus.Rooms.Forms;
using galneTra.Platform.ViewModels.Scheduling.Availabilities;
using galneTra.Platform.ViewModels.Studies.Activities;
using Id = galneTra.Platform.Standard.Models.Indentifier.Id;

namespace galneTra.Platform.ViewModels.Campus.Rooms;

public record RoomModel : CreateRoomForm
{
    public Id                            ActivityId   { get; set; }
    public AvailabilityModel?            Availability { get; set; }
    public BuildingModel?                Building     { get; set; }
    /// <summary>
    /// These properties hide the same-named form properties of the base, so code holding a
    /// base-typed reference reads the base values instead.
    /// </summary>
    public ObservableCollection<ActivityModel>? Activities   { get; set; } = new();

    /// <summary>
    /// Only Id feeds the hash, but the record's Equals still compares every member.
    /// </summary>
    public override int GetHashCode() { return Id.GetHashCode();}
}
