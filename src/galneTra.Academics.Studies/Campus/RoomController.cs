/*
 * Serves rooms and the buildings that hold them through the base controller's repository. Add and
 * Update both refuse an empty name or a name that another room in the same school already has. Add
 * also finds a building by school and name, or creates one, and links the activities the form
 * names. Query and Buildings read by the filter's school id and map each entity to its view model.
 * Delete and Get pass straight to the base controller.
 */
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
    /// Adds a room to its school's building of the name the form gives, or to a new building of that name; the
    /// activities the form names by id are linked to it.
    /// </summary>
    public Task<IActionResult> Add(RoomCreateForm form, CancellationToken token) => AddAsync(form, async entry =>
    {
        if (entry.Name.IsEmpty())
            return Error(R.Room_name_can_not_be_empty);
        // The school id is cast once, outside the queries, so the lambdas below compare against a
        // plain long.
        var schoolId = (long)form.Building.SchoolId;
        // Names must be unique across the whole school, not just one building: if building A
        // already has a room "101", a new "101" in building B of the same school is refused.
        if (await _repository.Of<Room>(true).AnyAsync(e => e.Building.SchoolId == schoolId && e.Name == entry.Name, token))
            return Error(R.Room_with_same_name_exist_);
        // The building is found by school and name, so two forms naming the same building in a
        // school share one row.
        var building = await _repository.Of<Building>(true).FirstOrDefaultAsync(e => e.SchoolId == schoolId && e.Name == form.Building.Name, token);
        if (building is null)
        {
            // A new building is written first: the room reaches its organization through its building's id.
            await EnsureCanWrite(building = entry.Building);
            await _repository.Of<Building>(true).AddAsync(building, token).Throw();
        }
        (entry.Building, entry.BuildingId) = (building, building.Id);
        // Ids that match no activity are dropped without an error, and a repeated id still loads
        // its activity only once.
        var activityIds = form.Activities.Select(e => (long)e.Id).ToArray();
        entry.Activities = new(await _repository.Of<Activity>(true).Where(e => activityIds.Contains(e.Id)).ToListAsync(token));
        return Ok;
    });

    /// <summary>The rooms of a school (the SDK's Query and All).</summary>
    public async IAsyncEnumerable<RoomModel> Query([FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        // The building is included so the filter can read its school id and the mapping can use
        // it. Skip and Take page the results after they are filtered by school.
        foreach (var room in await _repository.Of<Room>(true).Include(e => e.Building).Where(e => e.Building.SchoolId == queryFilter.SchoolId)
                     .Skip(queryFilter.Skip).Take(queryFilter.Take).ToListAsync(token))
            yield return Map<RoomModel>(room);
    }

    /// <summary>The buildings of a school with their rooms.</summary>
    public async IAsyncEnumerable<BuildingModel> Buildings([FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        // Not paged: every building of the school comes back, with its rooms loaded.
        foreach (var building in await _repository.Of<Building>(true).Include(e => e.Rooms).Where(e => e.SchoolId == queryFilter.SchoolId).ToListAsync(token))
            yield return Map<BuildingModel>(building);
    }


    public async Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<RoomUpdateForm> patchDocument, CancellationToken token) => await UpdateAsync<RoomUpdateForm>(id, patchDocument, async (entry, _) =>
    {
        if (entry.Name.IsEmpty())
        {
            return Error(R.Room_name_can_not_be_empty);

        }

        // The room's own id is left out, so keeping its current name passes. The check spans the
        // whole school, as in Add.
        var nameExist = await _repository.Of<Room>(true).AnyAsync(e => e.Id != entry.Id && e.Building.SchoolId == entry.Building.SchoolId && e.Name == entry.Name, token);
        if (nameExist)
        {
            return Error(R.Room_with_same_name_exist_);
        }

        foreach (var activity in entry.Activities)
        {
            // The linked activities are detached from the context, so saving this update writes no
            // changes to them.
            _repository.Db().Entry(activity).State = EntityState.Detached;
        }
        return Ok;
    });



    public async Task<IActionResult> Delete(Id id, CancellationToken token) => await DeleteAsync(id);

    /// <summary>
    /// Reads by id through the base controller and maps the entity to a room model.
    /// </summary>
    public async Task<RoomModel> Get(Id id, CancellationToken token) => await GetAsync<RoomModel>(id);
}
