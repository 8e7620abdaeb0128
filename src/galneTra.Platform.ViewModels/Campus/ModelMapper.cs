/*
 * Registers the mappings between campus room and building entities, their view models and their
 * create and update forms, adding one computed rule for buildings.
 */
using AutoMapper;
using galneTra.Platform.Models.Campus;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Campus.Buildings;
using galneTra.Platform.ViewModels.Campus.Buildings.Forms;
using galneTra.Platform.ViewModels.Campus.Rooms;
using galneTra.Platform.ViewModels.Campus.Rooms.Forms;

namespace galneTra.Platform.ViewModels.Campus;

public class ModelMapper : ModelMap
{
    public ModelMapper() : base()
    {
        Map<Room, RoomModel, CreateRoomForm, UpdateRoomForm> ();
        Map<Building, CreateBuildingForm, UpdateBuildingForm> ()
  
        .Map<Building, BuildingModel>(map =>
        {
            map.ForMember(e => e.Capacity, opt =>
            {
                // A building's capacity is the sum of its rooms' capacities: rooms of 30 and 25
                // give 55, and a building with no rooms gives 0.
                opt.MapFrom(e => e.Rooms.Sum(r => r.Capacity));
            });
        });
    }
}
