using galneTra.Academics.Models.Campus;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Campus.Buildings;
using galneTra.Academics.ViewModels.Campus.Rooms;
using galneTra.Academics.ViewModels.Campus.Rooms.Forms;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.ViewModels.Studies.Activities.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Models;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Runtime.CompilerServices;

namespace galneTra.Academics.Studies.Campus;

public class RoomController(Factory factory) : ApiController<Room, RoomModel, RoomController>(factory)
{

    /// <summary>
    /// The patch is applied to the stored room and this callback validates the result; returning
    /// anything but Ok rejects the update.
    /// </summary>
    public async Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<RoomUpdateForm> patchDocument, CancellationToken token) => await UpdateAsync<RoomUpdateForm>(id, patchDocument, async (entry, _) =>
    {
        if (entry.Name.IsEmpty())
        {
            return Error(R.Room_name_can_not_be_empty);

        }

        // Names are unique per school, not per building; the room itself is excluded so saving an
        // unchanged name passes.
        var nameExist = await _repository.Of<Room>(true).AnyAsync(e => e.Id != entry.Id && e.Building.SchoolId == entry.Building.SchoolId && e.Name == entry.Name, token);
        if (nameExist)
        {
            return Error(R.Room_with_same_name_exist_);
        }

        foreach (var activity in entry.Activities)
        {
            // Detaching the activities keeps them out of the save, so only the room's own fields
            // are written.
            _repository.Db().Entry(activity).State = EntityState.Detached;
        }
        return Ok;
    });



    /// <summary>
    /// The token is not passed on, so cancelling the request does not stop the delete.
    /// </summary>
    public async Task<IActionResult> Delete(Id id, CancellationToken token) => await DeleteAsync(id);

    public async Task<RoomModel> Get(Id id, CancellationToken token) => await GetAsync<RoomModel>(id);
}
