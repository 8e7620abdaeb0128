/*
 * Streams the groups of one track as GroupModel items, ordered by level and then by name. A single
 * projected query loads only the needed columns of each group, its track, the track's study
 * system, and its enrollments with their campaigns. The rows are rebuilt as Group entities and
 * mapped one by one as the response is enumerated.
 */
using System.Runtime.CompilerServices;
using AutoMapper;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Studies.Branches;

/// <summary>
/// المتحكم الخاص بإدارة المجموعات البيداغوجية.
/// </summary>
public partial class GroupController : ApiController<Group, GroupModel, GroupCreateForm, GroupUpdateForm, GroupController>
{
    /// <inheritdoc />
    // Its own route: by MVC's name it would be "get", which Get(id) answers.
    [HttpGet("get_async")]
    public async IAsyncEnumerable<GroupModel> GetAsync([FromQuery] GroupFilter? queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        // With no filter bound, trackId is null and the query compares each group's TrackId with
        // null.
        long? trackId = queryFilter?.TrackId;

        // ToListAsync reads every row into memory before the first item is yielded, so no open
        // query is held while the client reads the stream.
        var groups = await _repository.Where(e => e.TrackId == trackId)
        .Select(e => new
        {
            e.Id,
            e.Name,
            e.Number,
            e.Description,
            e.Level,
            e.TrackId,
            e.IsOpenForAdmission,
            e.CreatedOn,
            Track = new { e.Track.Id, e.Track.Name, e.Track.SchoolId, EducationSystem = new { StudySystem = e.Track.EducationSystem.StudySystem } },
            Enrollments = e.Enrollments.Select(x => new { x.Id, x.Status, x.CampaignId, Campaign = new { x.Campaign.Id, x.Campaign.Name, x.Campaign.StartOn, x.Campaign.EndsOn } }).ToList()
        }).OrderBy(v => v.Level).ThenBy(v => v.Name).ToListAsync(token);

        foreach (var row in groups)
        {
            // A cancellation after loading stops the stream quietly instead of throwing.
            if (token.IsCancellationRequested)
                break;

            // Only the projected members are set; every other member of Group, Track and
            // EducationSystem keeps its default value before mapping.
            var group = new Group()
            {
                Id = row.Id,
                Name = row.Name,
                Number = row.Number,
                Description = row.Description,
                Level = row.Level,
                TrackId = row.TrackId,
                IsOpenForAdmission = row.IsOpenForAdmission,
                CreatedOn = row.CreatedOn,
                Track = new Track()
                {
                    Id = row.Track.Id,
                    Name = row.Track.Name,
                    SchoolId = row.Track.SchoolId,
                    EducationSystem = new EducationSystem() { StudySystem = row.Track.EducationSystem.StudySystem }
                },
                Enrollments = row.Enrollments.Select(x => new Enrollment { Id = x.Id, Status = x.Status, CampaignId = x.CampaignId, Campaign = new() { Id = x.Campaign.Id, Name = x.Campaign.Name, StartOn = x.Campaign.StartOn, EndsOn = x.Campaign.EndsOn } }).ToObservableHashSet()
            };

            // Items go out in the query's order, for example level 1 "A", level 1 "B", then level
            // 2.
            yield return Map<GroupModel>(group);
        }
    }
}
