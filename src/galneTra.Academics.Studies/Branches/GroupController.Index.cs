/*
 * Streams a school's tracks, each with its groups, as TrackGroupsModel items. Index builds a Track
 * query filtered by school and, when given, by campaign, then projects it in the database into
 * anonymous rows. Those rows are ordered by education-system level and then by track name. The
 * whole list is loaded first; each row is then rebuilt as a detached Track with Group children and
 * mapped to the model one at a time.
 */
using System.Runtime.CompilerServices;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Schools.Enums;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Security;
using Humanizer;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Studies.Branches
{
    public partial class GroupController
        : ApiController<Group, GroupModel, GroupCreateForm, GroupUpdateForm, GroupController>
    {
        public async IAsyncEnumerable<TrackGroupsModel> Index([FromQuery] FilterForm queryFilter,
            [EnumeratorCancellation] CancellationToken token = default)
        {
            // Both ids become nullable longs; a null campaign id skips the campaign filter below.
            var campaignId = (long?)queryFilter.CampaignId;
            var schoolId = (long?)queryFilter.SchoolId;

            var query = _repository.Of<Track>().WithoutTracking().Where(e => e.SchoolId == schoolId);

            if (campaignId.HasValue)
            {
                // Keep tracks that have a group with at least one active enrollment for this campaign.
                query = query.Where(e =>
                    e.Groups.Any(v =>
                        v.DeletedOn == null &&
                        v.Enrollments.Any(x =>
                            x.CampaignId == campaignId &&
                            x.Status == ViewModels.Studies.Enums.EnrollmentStatus.Accepted &&
                            x.DeletedOn == null
                        ))
                );
            }

            // The projection lists every group of the track, sorted by Level and then Name, and
            // does not repeat the campaign condition. Tracks sort by education-system level and
            // then by name, so a level-1 track named "B" comes before a level-2 track named "A".
            // Cancellation during ToListAsync surfaces as an exception, not as an empty stream.
            var result = await query
                .Select(e => new
                {
                    e.Id,
                    e.Name,
                    e.Description,
                    e.SchoolId,
                    EducationSystem = new
                    {
                        e.EducationSystem.Level,
                        e.EducationSystem.Name
                    },
                    Groups = e.Groups
                        .OrderBy(g => g.Level)
                        .ThenBy(g => g.Name)
                        .Select(g => new
                        {
                            g.Id,
                            g.Name,
                            g.Number,
                            g.Description,
                            g.Level
                        })
                        .ToList()
                })
                .OrderBy(e => e.EducationSystem.Level)
                .ThenBy(e => e.Name)
                .ToListAsync(cancellationToken: token);

            foreach (var item in result)
            {
                // Once the rows are loaded, cancellation ends the stream quietly instead of
                // throwing.
                if (token.IsCancellationRequested)
                    yield break;
                // Tracks without groups are dropped here, after loading, so even without a
                // campaign filter a track appears only if it has at least one group.
                if (!item.Groups.Any())
                    continue;

                // Only the projected fields are set on this entity; all other Track and Group
                // properties keep their defaults before mapping.
                var track = new Track
                {
                    Id = item.Id,
                    Name = item.Name,
                    Description = item.Description,
                    SchoolId = item.SchoolId,
                    EducationSystem = new EducationSystem
                    {
                        Level = item.EducationSystem.Level,
                        Name = item.EducationSystem.Name
                    },
                    Groups = item.Groups.Select
                    (g => new Group
                        {
                            Id = g.Id,
                            Name = g.Name,
                            Number = g.Number,
                            Description = g.Description,
                            Level = g.Level
                        }
                    ).ToObservableHashSet()
                };

                yield return Map<TrackGroupsModel>(track);
            }
        }
    }
}
