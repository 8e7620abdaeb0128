/*
 * Building display model: the create form's fields plus the building's rooms.
 */
using galneTra.Platform.Models.Campus.Buildings;
using galneTra.Platform.Models.Campus.Rooms;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Naming;
using galneTra.Platform.Standard.Models.Requests;
using galneTra.Platform.ViewModels.Campus.Buildings.Forms;
using galneTra.Platform.ViewModels.Campus.Rooms;

namespace galneTra.Platform.ViewModels.Campus.Buildings
{
    public record BuildingModel : CreateBuildingForm
    {
        /// <summary>
        /// No initializer, so this stays null until something assigns it.
        /// </summary>
        public ICollection<RoomModel> Rooms { get; set; }
    }
}
