/*
 * Streams the tracks, with their groups, that the current account's staff member reaches through
 * schedules where they teach, grade or supervise. Three queries run in order: the staff record
 * gives its id and organization, schedules give the reachable group ids, and tracks of that
 * organization are loaded with only those groups. A campaign filter, when given, keeps only
 * courses with accepted, undeleted enrollments in that campaign. Each projected track is rebuilt
 * as a Track entity and mapped to a TrackGroupsModel as it is yielded.
 */
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Platform.API;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Standard.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.ComponentModel;

namespace galneTra.Academics.Studies.Branches;

public partial class GroupController : ApiController<Group, GroupModel, GroupCreateForm, GroupUpdateForm, GroupController>
{
    [HttpGet]
    [Route($"{nameof(Paginate)}")]
    public async IAsyncEnumerable<TrackGroupsModel> Paginate([EmptyGroupIdDefault] GroupIdFilter queryFilter, CancellationToken token)
    {
        var accountId = _account.Id;
        long? campaignId = queryFilter.CampaignId;
        long? staffId = queryFilter.StaffId;

        // FirstAsync throws when no staff row matches both the requested staff id and the current
        // account.
        var staff = await _repository
            .Of<Staff>(true)
            .Where(e => e.Id == staffId && e.AccountId == accountId)
            .Select(e => new { e.Id, e.OrganizationId })
            .FirstAsync(token);

        // A course counts when no campaign is given, or when its group or the course itself has an
        // accepted, undeleted enrollment in that campaign. Distinct drops repeats when several
        // schedules or courses lead to the same group.
        var accessibleGroupIds = await _repository
            .Of<Schedule>(true)
            .Where(e =>
                e.TeacherId == staff.Id
                    || e.Graders.Any(v => v.Id == staff.Id)
                    || e.Supervisors.Any(v => v.Id == staff.Id)
            )
            .SelectMany(e => e.Discipline.Courses
                .Where(c => campaignId == null
                    || c.Group.Enrollments.Any(x => x.CampaignId == campaignId
                        && x.Status == galneTra.Academics.ViewModels.Studies.Enums.EnrollmentStatus.Accepted
                        && x.DeletedOn == default)
                    || c.Enrollments.Any(x => x.CampaignId == campaignId
                        && x.Status == galneTra.Academics.ViewModels.Studies.Enums.EnrollmentStatus.Accepted
                        && x.DeletedOn == default))
                .Select(c => c.GroupId))
            .Distinct()
            .ToListAsync(token);

        // No reachable groups means no tracks, so the track query is skipped.
        if (accessibleGroupIds.Count == 0)
            yield break;

        // The outer Any keeps tracks that have at least one reachable group, and the inner Where
        // keeps only those groups. Tracks sort by education level, then name, and groups sort by
        // level, then name.
        var tracks = await _repository
            .Of<Track>(true)
            .Where(e => e.School.OrganizationId == staff.OrganizationId
                && e.Groups.Any(g => g.DeletedOn == default
                    && accessibleGroupIds.Contains(g.Id)))
            .OrderBy(e => e.EducationSystem.Level)
            .ThenBy(e => e.Name)
                .Select(e => new
                {
                    e.Id,
                    e.Name,
                    e.Description,
                    e.SchoolId,
                    EducationSystem = new
                    {
                        e.EducationSystem.Level,
                        e.EducationSystem.Name,
                    },
                    Groups = e.Groups
                        .Where(g => g.DeletedOn == default
                            && accessibleGroupIds.Contains(g.Id))
                        .OrderBy(x => x.Level).ThenBy(x => x.Name)
                        .Select(g => new { g.Id, g.Name, g.Number, g.Description, g.Level})
                        .ToList()
                })
            .ToListAsync(token);

        foreach (var item in tracks)
        {
            // Cancellation is checked between yields, so a stopped caller ends the stream quietly.
            if (token.IsCancellationRequested)
                yield break;

            // Only the projected fields are filled, so the mapper sees no other track or group
            // data.
            yield return Map<TrackGroupsModel>(new Track
            {
                Id = item.Id,
                Name = item.Name,
                Description = item.Description,
                SchoolId = item.SchoolId,
                EducationSystem = new()
                {
                    Level = item.EducationSystem.Level,
                    Name = item.EducationSystem.Name,
                },
                Groups = item.Groups.Select(g => new Group
                {
                    Id = g.Id,
                    Name = g.Name,
                    Number = g.Number,
                    Description = g.Description,
                    Level = g.Level,
                }).ToObservableHashSet()
            });
        }
    }
}
