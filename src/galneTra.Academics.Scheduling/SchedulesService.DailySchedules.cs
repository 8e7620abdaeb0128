/*
 * Streams the schedule events for one owner on a given date as an async sequence, choosing the
 * source by the owner's entity kind. Staff owners are delegated to StaffSchedules. Students are
 * loaded first, and their events come from a date filter narrowed to that student. Group events
 * are passed through ResolvePermissions using the organization of the group's school.
 */
using galneTra.Academics.Models;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Schools;
using galneTra.Data.Standard;
using galneTra.Platform.API;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Attributes;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.ViewModels;
using Humanizer;
using Microsoft.EntityFrameworkCore;
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;

namespace galneTra.Academics.Scheduling
{
    public partial class SchedulesService : BaseAPI<Schedule, SchedulesService>
    {
        /// <summary>
        /// The kind checks are separate ifs, so a kind matching none of them yields an empty
        /// sequence. EnumeratorCancellation lets a token given to WithCancellation reach every
        /// awaited call.
        /// </summary>
        private async IAsyncEnumerable<ScheduleEvent> DailySchedules(long ownerId, EntityKind scheduleOwner, DateTimeOffset scheduleDate, [EnumeratorCancellation] CancellationToken token = default)
        {
            if (scheduleOwner == (EntityKind)"Staff")
            {
                await foreach (var e in StaffSchedules(ownerId, scheduleDate, token))
                {
                    yield return e;
                }
            }

            if (scheduleOwner == EntityKind.Of<Student>())
            {
                Student student = await this._repository
                    .Of<Student>()
                    .WithLazyLoading()
                    .FirstAsync(ownerId, token);

                await foreach (var e in Events(new QueryFilter(scheduleDate).WithStudent(student.Id), token))
                {
                    yield return e;
                }
            }

            if (scheduleOwner == EntityKind.Of<Group>())
            {
                // The projection reads the group and its school's organization id in one query. EF
                // Core's FirstAsync throws when no group has this id.
                var groupEntry = await _repository.Of<Group>()
                    .Where(e => e.Id == ownerId)
                    .Select(e => new { e, e.Track.School.OrganizationId })
                    .FirstAsync(token);

                // Events are filtered through the organization that owns the group's school.
                await foreach (var e in ResolvePermissions(Events(groupEntry.e, scheduleDate, token), groupEntry.OrganizationId, token))
                {
                    yield return e;
                }
            }
        }
    }
}
