/*
 * Registers mappings between campus entities and their view and form models.
 */
using galneTra.Academics.ViewModels.Campus.Buildings;
using galneTra.Academics.ViewModels.Campus.Buildings.Forms;
using galneTra.Academics.ViewModels.Campus.Rooms;
using galneTra.Academics.ViewModels.Campus.Rooms.Forms;
using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.Models.Campus;

public class ModelMapper : ModelMap
{
    public ModelMapper()
    {
        Map<Room, RoomModel, RoomCreateForm, RoomUpdateForm>();

        Map<Building, BuildingCreateForm, BuildingUpdateForm>()
            .Map<Building, BuildingModel>(map =>
            {
                // Capacity is derived rather than stored: a building with rooms of 30 and 20 seats
                // maps to 50, and one with no rooms maps to 0.
                map.ForMember(e => e.Capacity, v => v.MapFrom(e => e.Rooms.Sum(r => r.Capacity)));
            });
    }
}
