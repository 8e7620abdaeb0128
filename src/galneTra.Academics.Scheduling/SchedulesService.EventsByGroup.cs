/*
 * Streams the schedule events of one group, filtered by ResolvePermissions against the current
 * account's staff record in the organization of the group's school; an unknown group yields
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Scheduling;

public partial class SchedulesService : BaseAPI<Schedule, SchedulesService>
{
    public async IAsyncEnumerable<ScheduleEvent> EventsByGroup(QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token = default)
    {
        var accountId = _account.Id;
        // Loads the track and school for the organization id used below, plus courses with their
        // disciplines, schedules and activities.
        var group = await _repository.Of<Group>()
            .WithLazyLoading()
            .Include(e => e.Track)
            .ThenInclude(e => e.School)
            .Include(e => e.Courses)
            .ThenInclude(e => e.Discipline)
            .ThenInclude(e=>e.Schedules)
            .ThenInclude(e=>e.Activity)
            .FirstOrDefaultAsync(queryFilter.GroupId, token);
        // A missing group ends the stream empty instead of throwing.
        if (group is null)
        {
            yield break;
        }
        // FirstAsync throws when the account has no staff record in that organization, unlike the
        // missing-group case.
        var staff = await _repository.Of<Platform.Models.Hr.Staff>()
            .FirstAsync(e => e.AccountId == accountId && e.OrganizationId == group.Track.School.OrganizationId, token);

        // Forwards each permitted event as it arrives rather than buffering them.
        await foreach (var @event in ResolvePermissions(Events(group, queryFilter, token), staff.OrganizationId, token))
        {
            yield return @event;
        }
    }
}
