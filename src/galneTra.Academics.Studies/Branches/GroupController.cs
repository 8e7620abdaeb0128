/*
 * Exposes group records through an API controller, with create, patch update, delete, get,
 * next-number and several streamed listings. The Add and Update callbacks fill in defaults on the
 * entry before the base class handles it. Number and Description fall back to Name, and a Level of
 * 0 becomes 1. Most listings build a filter from the QueryFilter, project each row in the database
 * query and yield results as they stream, honouring the cancellation token. GroupThree and
 * StaffGroupThree first load whole tracks with filtered groups into memory, then shape each one
 * through TrackGroups.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Admissions.Enrollments;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Platform.API;
using System.Linq.Expressions;
using galneTra.Academics.Models.Schedules;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using AutoMapper;
using galneTra.Data.Standard;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using static galneTra.Academics.ViewModels.Studies.Enums.EnrollmentStatus;

namespace galneTra.Academics.Studies.Branches;

public partial class GroupController(Factory factory) : ApiController<Group, GroupModel, GroupCreateForm, GroupUpdateForm, GroupController>(factory)
{
    //# ADD
    public Task<IActionResult> Add(GroupCreateForm form, CancellationToken token)
        => AddAsync(form, async entry =>
                {
                    // The track must exist (FirstAsync throws otherwise).
                    await _repository.Of<Track>().FirstAsync(s => s.Id == entry.TrackId, token);

                    // A group created with Name "A1" and an empty Number is stored with Number
                    // "A1".
                    if (entry.Number.IsEmpty())
                        entry.Number = entry.Name;

                    // Description takes the same Name fallback, so neither text field is left
                    // empty by this callback.
                    if(entry.Description.IsEmpty())
                        entry.Description = entry.Name;

                    // A Level of 0 counts as unset and becomes 1; any other value, negative ones
                    // included, is kept as given.
                    if (entry.Level == 0)
                        entry.Level = 1;

                    return Ok;
                });

    //# UPDATE
    public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<GroupUpdateForm> patchDocument, CancellationToken token)
        => UpdateAsync(id, patchDocument, async (entry, _) =>
        {
            // The defaults from Add are repeated on the update entry, so a patch that blanks
            // Number or Description, or sets Level to 0, ends with the Name-based text or level 1.
            if (entry.Number.IsEmpty())
                entry.Number = entry.Name;

            if (entry.Description.IsEmpty())
                entry.Description = entry.Name;

            if (entry.Level == 0)
                entry.Level = 1;

            return await OkAsync();
        });

    //# DELETE
    public Task<IActionResult> Delete(Id id, CancellationToken token) => DeleteAsync(id);

    //# GET
    public Task<GroupModel> Get(Id id, CancellationToken token)
        => GetAsync<GroupModel>(id, q => q.Include(v => v.Track));

    //# NEXT NUMBER
    public Task<IActionResult> NextNumber(CancellationToken token)
        => NextNumberAsync();

    //# QUERIES

    public async IAsyncEnumerable<GroupModel> Query([FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        // The static local function captures nothing and is passed as the include step, so each
        // group's Track is loaded with it.
        static IQueryable<Group> IncludeTrack(IQueryable<Group> q) => q.Include(v => v.Track);

        #region "Configure Filters"
        // The scope comes from the query's school and term.
        var schoolId = queryFilter.SchoolId;
        // A null id leaves its half of the filter true, so each of school and term narrows the
        // listing only when supplied.
        var campaignId = queryFilter.CampaignId;
        // This is an expression tree rather than a delegate, so the query provider can translate
        // it into the database query. With schoolId null and campaignId 7, only groups that have
        // at least one enrollment in campaign 7 pass.
        Expression<Func<Group, bool>> scope = s =>
            (schoolId == null || s.Track.SchoolId == schoolId)
            // Restricts groups to those with an enrollment in the scoped term.
            && (campaignId == null || s.Enrollments.Any(t => t.CampaignId == campaignId));
        #endregion

        // Projecting inside the query selects only these five columns; TrackId is left unset here,
        // unlike in TrackGroups.
        await foreach (var entry in _repository.Of<Group>().Query(queryFilter, scope, IncludeTrack)
            .Select(s => new GroupModel
            {
                Id = s.Id,
                Name = s.Name,
                Number = s.Number,
                Description = s.Description,
                Level = s.Level,
            }).AsAsyncEnumerable().WithCancellation(token))
        {
            yield return entry;
        }
    }

    //# BY GROUPS
    public async IAsyncEnumerable<GroupModel> By([FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        // Only groups whose TrackId equals the query's track are returned.
        await foreach (var entry in _repository.Of<Group>()
            .Query(queryFilter, d => d.TrackId == queryFilter.TrackId)
            .Select(s => new GroupModel
            {
                Id = s.Id,
                Name = s.Name,
                Number = s.Number,
                Description = s.Description,
                Level = s.Level,
            })
            .AsAsyncEnumerable().WithCancellation(token))
        {
            // By loads no Track, since the projection reads no Track fields.
            yield return entry;
        }
    }

    //# ASSOCIATIONS
    public async IAsyncEnumerable<CampaignModel> Campaigns(Id groupId, [EnumeratorCancellation] CancellationToken token)
    {
        // Terms come from the group's enrollments; Distinct removes terms shared between them.
        await foreach (var entry in _repository.Of<Enrollment>()
            .Where(s => s.GroupId == groupId)
            .Select(s => s.Campaign)
            .Distinct()
            .Select(s => new CampaignModel
            {
                Id = s.Id,
                Name = s.Name,
            })
            .AsAsyncEnumerable().WithCancellation(token))
        {
            // Distinct runs on the campaign rows before projection, so a term shared by many
            // enrollments of the group appears once.
            yield return entry;
        }
    }

    //# TRACK > GROUPS
    public async IAsyncEnumerable<GroupModel> TrackGroupsExcept([FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        // Paging and sorting are carried over from the caller; the groups of the query's track
        // are left out.
        var id = queryFilter.TrackId;
        // The track id is copied to a local first, so the expression compares against one fixed
        // value.
        await foreach (var entry in _repository.Of<Group>().Query(queryFilter, s => s.TrackId != id)
            .Select(s => new GroupModel
            {
                Id = s.Id,
                Name = s.Name,
                Number = s.Number,
                Description = s.Description,
                Level = s.Level,
            }).AsAsyncEnumerable().WithCancellation(token))
        {
            yield return entry;
        }
    }

    public async IAsyncEnumerable<TrackModel> TracksExcept(Id groupId, [EnumeratorCancellation] CancellationToken token)
    {
        // The tracks are only sorted by name; the group does not narrow them.
        await foreach (var entry in _repository.Of<Track>().AsQueryable().AsNoTracking()
            .OrderBy(s => s.Name)
            .Select(s => new TrackModel
            {
                Id = s.Id,
                Name = s.Name,
            })
            .AsAsyncEnumerable().WithCancellation(token))
        {
            yield return entry;
        }
    }

    /// <summary>
    /// Two groups with the same Name in the track make ToDictionaryAsync throw, because dictionary
    /// keys must be unique.
    /// </summary>
    public async Task<Dictionary<string, Id>> GroupsDictionary(Id trackId, CancellationToken token)
    {
        var groups = _repository.Of<Group>().AsQueryable();

        // The Id is cast to long? so it can be compared with the nullable TrackId. AsNoTracking
        // suits this read-only query, and each entry maps a name to a new Id built from the row's
        // key.
        return await groups.Where(s => (long?)trackId == s.TrackId).AsNoTracking()
            .ToDictionaryAsync(s => s.Name, s => new Id(s.Id), token);
    }

    //# ENROLLED
    public async IAsyncEnumerable<EnrollmentModel> Enrolled([FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        // The group id from the query string always narrows the listing, so a client cannot widen
        // it to other groups.
        var groupId = queryFilter.GroupId;

        // Campaign is included because the loop below reads its name and dates. The entities are
        // materialised and shaped in memory instead of being projected in the query.
        await foreach (var entry in _repository.Of<Enrollment>().Query(queryFilter, e => e.GroupId == groupId, q => q.Include(v => v.Campaign)).AsAsyncEnumerable().WithCancellation(token))
        {
            // Each campaign field comes out null when the enrollment has no campaign or the
            // campaign lacks that date.
            yield return new()
            {
                Id = entry.Id,
                Status = entry.Status,
                CampaignId = entry.CampaignId,
                CampaignName = entry.Campaign?.Name,
                StartOn = entry.Campaign?.StartOn?.DateTime,
                EndsOn = entry.Campaign?.EndsOn?.DateTime,
            };
        }
    }

    //# GROUP THREE
    // The tree is read from this database's tracks, groups, courses and schedules (the tables of
    // the older schema's teaching assignments are not here).
    public async IAsyncEnumerable<TrackGroupsModel> GroupThree([FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        // The ids are cast to long? so the null checks and comparisons in the query work on
        // nullable values.
        var campaignId = (long?)queryFilter.CampaignId;
        var schoolId = (long?)queryFilter.SchoolId;

        // The school's tracks, each with its groups; a term keeps the groups with an enrollment
        // in it.
        var tracks = await _repository.Of<Track>().AsQueryable()
            .Where(t => schoolId == null || t.SchoolId == schoolId)
            .Include(t => t.EducationSystem)
            .Include(t => t.Groups.Where(g => campaignId == null || g.Enrollments.Any(e => e.CampaignId == campaignId)))
            .OrderBy(t => t.Name)
            .ToListAsync(token);

        // The tracks are already fully loaded, so the token only affects the database read and not
        // this loop.
        foreach (var track in tracks)
            yield return TrackGroups(track);
    }

    public async IAsyncEnumerable<TrackGroupsModel> StaffGroupThree([FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        var campaignId = (long?)queryFilter.CampaignId;
        var schoolId = (long?)queryFilter.SchoolId;
        // The ! asserts that a signed-in account is present; without one, reading Id fails with a
        // NullReferenceException.
        var accountId = _account!.Id;

        // Every group the caller's account teaches at the school: a group is taught when one of
        // its courses' disciplines has a schedule whose teacher is the caller.
        var taught = _repository.Of<Schedule>().AsQueryable()
            .Where(s => s.Teacher!.AccountId == accountId)
            .Select(s => s.DisciplineId);

        // taught stays an unexecuted query and is composed in as a subquery. The group condition
        // appears twice on purpose. The Where drops tracks with no matching group, and the
        // filtered Include loads only the matching groups. If only the Where were changed, tracks
        // could come back with empty group lists; if only the Include were changed, unrelated
        // groups would show up.
        var tracks = await _repository.Of<Track>().AsQueryable()
            .Where(t => schoolId == null || t.SchoolId == schoolId)
            .Where(t => t.Groups.Any(g => g.Courses.Any(c => taught.Contains(c.DisciplineId))
                && (campaignId == null || g.Enrollments.Any(e => e.CampaignId == campaignId))))
            .Include(t => t.EducationSystem)
            .Include(t => t.Groups.Where(g => g.Courses.Any(c => taught.Contains(c.DisciplineId))
                && (campaignId == null || g.Enrollments.Any(e => e.CampaignId == campaignId))))
            .OrderBy(t => t.Name)
            .ToListAsync(token);

        // As in GroupThree, the tracks are materialised before the first result is yielded.
        foreach (var track in tracks)
            yield return TrackGroups(track);
    }

    /// <summary>
    /// Only the groups already loaded on the track are used, so the caller's filtered Include
    /// decides which groups appear. Ordering by Level then Name puts a level 1 group "B" before a
    /// level 2 group "A", and an education system that was not loaded maps to null.
    /// </summary>
    private TrackGroupsModel TrackGroups(Track track) => new()
    {
        Id = track.Id,
        Name = track.Name,
        EducationSystem = track.EducationSystem is null ? null : Map<ViewModels.Branches.EducationSystems.EducationSystemModel>(track.EducationSystem),
        Groups = new(track.Groups.OrderBy(g => g.Level).ThenBy(g => g.Name).Select(g => new GroupModel
        {
            Id = g.Id,
            Name = g.Name,
            Number = g.Number,
            Description = g.Description,
            Level = g.Level,
            TrackId = g.TrackId,
        })),
    };
}
