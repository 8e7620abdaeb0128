/*
 * Serves HTTP endpoints for study activities on top of the generic ApiController base, handing
 * validation callbacks to its AddAsync, UpdateAsync and DeleteAsync helpers and getting back
 * either an Error result or Ok from each one. The callbacks keep activity names non-empty and
 * unique, fill an empty description with the name, and refuse deletion while live schedules,
 * disciplines or classes still point at the activity. Other endpoints link rooms to an activity,
 * stream activities through in-memory flag filters, list an activity's rooms and produce fake
 * activities. All of them share the base's _repository and _mapper, and Seed also uses _factory.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Activities.Forms;
using galneTra.Academics.Models.Campus;
using galneTra.Academics.ViewModels.Campus.Rooms;
using static galneTra.Platform.Standard.Lang;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Studies.Fakes;
using System.Collections.Generic;

namespace galneTra.Academics.Studies
{
    public class ActivityController : ApiController<Activity, ActivityModel, ActivityController>
    {
        #region Constructors

        public ActivityController(Factory factory) : base(factory) { }

        #endregion

        #region Methods

        /// <summary>
        /// Checks run in order: an empty name fails before the database is queried. Any existing
        /// activity with the same name blocks the add.
        /// </summary>
        public Task<IActionResult> Add(ActivityCreateForm form, CancellationToken token) => AddAsync(form, async a =>
        {
            if (form.Name.IsEmpty())
            {
                return Error(R.Activity_name_can_not_be_empty, null);
            }

            var exist = await _repository.Of<Activity>().AnyAsync(e => e.Name == form.Name, token);
            if (exist)
            {
                return Error(R.Activity_with_same_name_exist_, null);
            }

            // The emptiness test is on the form, but the default is written to the entity the
            // callback receives.
            if (form.Description.IsEmpty())
            {
                a.Description = form.Name;
            }

            return Ok;
        });

        public Task<ActivityModel> Get(Id id, CancellationToken token) => GetAsync<ActivityModel>(id);

        public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<ActivityUpdateForm> patchDocument, CancellationToken token)
            => UpdateAsync(id, patchDocument, async (entry, form) =>
            {
                if (entry.Name.IsEmpty())
                {
                    return Error(R.Room_name_can_not_be_empty, null);
                }

                // Excluding the entry's own Id lets an activity keep its current name when other
                // fields are patched.
                var exist = await _repository.Of<Activity>().AnyAsync(e => e.Id != entry.Id && e.Name == entry.Name, token);
                if (exist)
                {
                    return Error(R.Activity_with_same_name_exist_, null);
                }

                if (entry.Description.IsEmpty())
                {
                    entry.Description = entry.Name;
                }

                return await OkAsync();
            })
        ;

        public Task<IActionResult> Delete(Id id) => DeleteAsync(id, async entry =>
        {
            // Only references whose DeletedOn is unset count. Soft-deleted schedules, disciplines
            // or classes do not block the delete.
            var hasRef = await _repository.AnyAsync(e => e.Id == entry.Id && (e.Schedules.Any(a => !a.DeletedOn.HasValue)
                 || e.Disciplines.Any(a => !a.DeletedOn.HasValue)
                 || e.Classes.Any(a => !a.DeletedOn.HasValue))
                 , _httpContext.RequestAborted);

            if (hasRef)
            {
                return Error(Depending_objects_should_be_deleted_before_deleting_an_activity, null);
            }

            return await OkAsync();
        });

        [HttpPost("{id}/{roomId}")]
        public async Task<IActionResult> Add(Id id, Id roomId, CancellationToken token)
        {
            // The room is loaded with tracking so it can be attached to the activity's Rooms
            // collection before saving.
            var room = await _repository.Of<Room>().WithTracking().FirstOrDefaultAsync(a => a.Id == roomId, token);
            if (room == null)
            {
                return Error(R.Could_not_find_a_room_with_provided_id, null);
            }

            // FirstAsync throws if no activity has this id, so an unknown activity is not turned
            // into an Error result.
            var activity = await _repository.Of<Activity>().Include(a => a.Rooms).FirstAsync(a => a.Id == id, token);
            var activityRoom = activity.Rooms.FirstOrDefault();
            // Only the first linked room is swapped out. For example, Rooms [A, B] plus room C
            // becomes [B, C], and an empty collection just becomes [C].
            if (activityRoom != null)
            {
                activity.Rooms.Remove(activityRoom);
                activity.Rooms.Add(room);
            }
            else
            {
                activity.Rooms.Clear();
                activity.Rooms.Add(room);
            }

            return await _repository.SaveAsync(token);
        }

        [HttpDelete("{id}/{roomId}")]
        public async Task<IActionResult> Delete(Id id, Id roomId, CancellationToken token)
        {
            var room = await _repository.Of<Room>().WithTracking().FirstOrDefaultAsync(a => a.Id == roomId, token);
            if (room == null)
            {
                return Error(R.Could_not_find_a_room_with_provided_id, null);
            }

            var activity = await _repository.Of<Activity>().Include(a => a.Rooms).FirstAsync(a => a.Id == id, token);
            // A room that is not linked is not treated as an error, and the save still runs.
            var activityRoom = activity.Rooms.FirstOrDefault(ar => ar.Id == room.Id);
            if (activityRoom != null)
            {
                // The link is taken out of the collection.
                activity.Rooms.Remove(activityRoom);
            }

            return await _repository.SaveAsync(token);
        }

        public async IAsyncEnumerable<ActivityModel> Query([FromQuery] QueryFilter queryFilter,
            [FromQueryCase("excludeAttendanceTaken")] bool excludeAttendanceTaken, [FromQueryCase("excludeGraded")] bool excludeGraded, [FromQueryCase("excludeNonGraded")] bool excludeNonGraded,
            [FromQueryCase("excludeStaffRequired")] bool excludeStaffRequired, [FromQueryCase("excludeRoomRequired")] bool excludeRoomRequired, [FromQueryCase("excludeNonRoomActivities")] bool excludeNonRoomActivities,
            [EnumeratorCancellation] CancellationToken token = default
        )
        {
            // Rooms are included for the room filter below.
            await foreach (var entry in _repository.Of<Activity>()
               .Query(queryFilter, e => queryFilter.SchoolId == null || e.SchoolId == queryFilter.SchoolId, q => q.Include(e => e.Rooms)).AsAsyncEnumerable().WithCancellation(token)
            )
            {
                // When RoomId is null, the lifted comparison is false and the room filter is
                // skipped. For example, with RoomId 5, an activity that requires a room and lists
                // room 5 passes, but one with IsRoomRequired false is dropped even if it lists
                // room 5.
                if (queryFilter.RoomId > 0 && (!entry.IsRoomRequired || !entry.Rooms.Any(ar => ar.Id == queryFilter.RoomId!.Value)))
                {
                    continue;
                }

                // These flags combine. Setting both excludeGraded and excludeNonGraded leaves
                // nothing to yield.
                if (excludeGraded && entry.IsGraded)
                {
                    continue;
                }

                if (excludeNonGraded && !entry.IsGraded)
                {
                    continue;
                }

                if (excludeStaffRequired && entry.IsStaffRequired == true)
                {
                    continue;
                }

                if (excludeRoomRequired && entry.IsRoomRequired == true)
                {
                    continue;
                }

                // Together with excludeRoomRequired, this flag decides whether room-bound
                // activities, non-room activities or both are kept.
                if (excludeNonRoomActivities && entry.IsRoomRequired == false)
                {
                    continue;
                }

                yield return this._mapper.Map<ActivityModel>(entry);
            }
        }

        public async IAsyncEnumerable<RoomModel> Rooms(Id activityId, [EnumeratorCancellation] CancellationToken token)
        {
            // The rooms come from the loaded navigation collection, and FirstAsync throws for an
            // unknown activityId.
            var activity = await _repository.Of<Activity>().Include(a => a.Rooms).FirstAsync(a => a.Id == activityId, token);

            foreach (var room in activity.Rooms)
            {
                yield return _mapper.Map<RoomModel>(room);
            }
        }

        public async IAsyncEnumerable<ActivityModel> Seed(Id schoolId, [EnumeratorCancellation] CancellationToken token)
        {
            // Activities come from StudyFaker for the given school and are only mapped and
            // streamed. Nothing here writes them to the repository.
            foreach (var activity in _factory.New<StudyFaker>().RandomActivities(schoolId))
            {
                yield return _mapper.Map<ActivityModel>(activity);
            }

            await Task.CompletedTask;
        }

        #endregion
    }
}
