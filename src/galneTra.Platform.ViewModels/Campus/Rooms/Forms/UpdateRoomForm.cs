/*
 * Holds the editable fields of a room. Name, capacity and building are kept through the base
 * Model's keyed storage, and the availability fields are plain properties.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Campus.Buildings;
using galneTra.Platform.ViewModels.Campus.Buildings.Forms;
using galneTra.Platform.ViewModels.Scheduling.Availabilities.Forms;

namespace galneTra.Platform.ViewModels.Campus.Rooms.Forms;

public record UpdateRoomForm : Model
{
    public Id?          AvailabilityId { get; set; }
    /// <summary>
    /// Name, Capacity and Building read and write through the base Get and Set under a key equal to
    /// the property name, so a renamed property must keep its key string.
    /// </summary>
    public string? Name
    {
        get => Get<string?> (key: "Name");
        set => Set (value: value, key: "Name");
    }
    public int Capacity
    {
        get => Get<int> (key: "Capacity");
        set => Set (value: value, key: "Capacity");
    }
    public UpdateBuildingForm? Building
    {
        get => Get<UpdateBuildingForm?> (key: "Building");
        set => Set (value: value, key: "Building");
    }
    /// <summary>
    /// Availability starts as a new form rather than null.
    /// </summary>
    public UpdateAvailabilityForm? Availability { get; set; } = new();
}
