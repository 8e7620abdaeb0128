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
using Dapper;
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

                    // Empty number and description both fall back to the name, and an unset level
                    // becomes 1. The same defaults are applied on update so that both paths store
                    // the same values.
                    if (entry.Number.IsEmpty())
                        entry.Number = entry.Name;

                    if(entry.Description.IsEmpty())
                        entry.Description = entry.Name;

                    if (entry.Level == 0)
                        entry.Level = 1;

                    return Ok;
                });

    //# UPDATE
    public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<GroupUpdateForm> patchDocument, CancellationToken token)
        => UpdateAsync(id, patchDocument, async (entry, _) =>
        {
            // A patch may blank these fields, so the defaults are re-applied after the patch is
            // merged.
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
        // The track is included so filters that reach into the track can be translated.
        static IQueryable<Group> groups(IQueryable<Group> q) => q.Include(v => v.Track);

        #region "Configure Filters"
        // The scope comes from the query's school and term.
        var schoolId = queryFilter.SchoolId;
        var campaignId = queryFilter.CampaignId;
        Expression<Func<Group, bool>> scope = s =>
            (schoolId == null || s.Track.SchoolId == schoolId)
            // Restricts groups to those with an enrollment in the scoped term.
            && (campaignId == null || s.Enrollments.Any(t => t.CampaignId == campaignId));
        #endregion

        await foreach (var entry in _repository.Of<Group>().Query(queryFilter, scope, groups)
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

    public async Task<Dictionary<string, Id>> GroupsDictionary(Id trackId, CancellationToken token)
    {
        var tenancy = _repository.Of<Group>().AsQueryable();

        // Keys are group names, so two groups on the same track with the same name make
        // ToDictionaryAsync throw on the duplicate key. Passing a null trackId matches no groups.
        return await tenancy.Where(s => (long?)trackId == s.TrackId).AsNoTracking()
            .ToDictionaryAsync(s => s.Name, s => new Id(s.Id), token);
    }

    //# ENROLLED
    public async IAsyncEnumerable<EnrollmentModel> Enrolled([FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        // The group id from the query string always narrows the listing, so a client cannot widen
        // it to other groups.
        var groupId = queryFilter.GroupId;

        // Campaign is included so the nested model can be filled, and it is mapped as null when
        // the enrollment has no term.
        await foreach (var entry in _repository.Of<Enrollment>().Query(queryFilter, e => e.GroupId == groupId, q => q.Include(v => v.Campaign)).AsAsyncEnumerable().WithCancellation(token))
        {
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
    public async IAsyncEnumerable<TrackGroupsModel> GroupThree([FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        var campaignId = (long?)queryFilter.CampaignId ?? 0;
        var schoolId = (long?)queryFilter.SchoolId ?? 0;

        // Both queries share this join chain. Rows with no classroom, term link, track or group
        // are dropped by the inner joins, so a teaching assignment without a classroom yields
        // nothing.
        const string select =
            """
            SELECT 
            	system_group.group_id,
            	system_group.group_name AS "Group",
            	Track.record_id AS "TrackId",
            	Track.track_name AS "Track",
            	Campaign.record_id AS "CampaignId",
            	Campaign.campaign_name AS "Campaign",
            	Classroom.CLASSROOM_ID AS "ClassroomId",
            	Classroom.CLASSROOM_NAME AS "Classroom"
            FROM SIMS_CLASS_STAFF AS assignment
            INNER JOIN SIMS_CLASSES AS section ON assignment.CLASS_ID = section.CLASS_ID
            INNER JOIN SIMS_CLASSROOM AS Classroom ON section.CLASSROOM_ID = Classroom.CLASSROOM_ID 
            INNER JOIN SIMS_CLASSROOM_CAMPAIGN AS campaign_reference ON Classroom.CLASSROOM_ID = campaign_reference.CLASSROOM_ID
            INNER JOIN SIMS_INSTITUTION_CAMPAIGN AS Campaign ON campaign_reference.CAMPAIGN_ID = Campaign.record_id
            INNER JOIN msts_staff ON assignment.STAFF_ID = msts_staff.record_id
            INNER JOIN system_profile ON msts_staff.profile_id = system_profile.profile_id
            INNER JOIN SIMS_INSTITUTION_TRACK AS Track ON Classroom.track_id = Track.record_id
            INNER JOIN SIMS_INSTITUTION_CAMPAIGN AS campaign_catalog ON Track.track_campaign = campaign_catalog.record_id
            INNER JOIN system_group ON Classroom.CLASSROOM_GROUP = system_group.group_id
            """;

        // The tuple match is ordered from most specific to least, so a scope of (0, 0) filters on
        // the account alone. Parameters @p0 and @p1 are always passed but only appear in the
        // matching clause. Example: schoolId 5, campaignId 0 picks the school-only branch.
        var prefix = (schoolId, campaignId) switch
        {
            (0, 0) =>
                @"WHERE assignment.STAFF_ID in (SELECT memb.record_id FROM SIMS_STAFF_AFFILIATION memb WHERE [memb].[account_id] = @p2)",

            (_, 0) =>
                @"WHERE assignment.STAFF_ID in (SELECT memb.record_id FROM SIMS_STAFF_AFFILIATION memb WHERE [memb].[school_id] = @p0
                AND [memb].[account_id] = @p2)",

            (0, _) =>
                @"WHERE assignment.STAFF_ID in (SELECT memb.record_id FROM SIMS_STAFF_AFFILIATION memb WHERE [memb].[campaign_id] = @p1 
                AND [memb].[account_id] = @p2)",

            (_, _) =>
                @"WHERE assignment.STAFF_ID in (SELECT memb.record_id FROM SIMS_STAFF_AFFILIATION memb WHERE [memb].[school_id] = @p0 
                AND [memb].[campaign_id] = @p1
                AND [memb].[account_id] = @p2)",
        };

        // The connection is fetched raw from the context and used outside Entity Framework, so it
        // must be open before the query runs.
        await _repository.Db().Database.OpenConnectionAsync(token);

        var rows = await _repository.Db().Database.GetDbConnection()
            .QueryAsync<TrackGroupsModel>(select + prefix, new { p0 = schoolId, p1 = campaignId, p2 = _account!.Id });

        // The rows are fully materialized by QueryAsync before anything is yielded, so the
        // cancellation token is not observed during the query.
        foreach (var entry in rows)
        {
            yield return entry;
        }
    }

    public async IAsyncEnumerable<TrackGroupsModel> StaffGroupThree([FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        var campaignId = (long?)queryFilter.CampaignId ?? 0;
        var schoolId = (long?)queryFilter.SchoolId ?? 0;

        // This model keeps no homeroom or focused affiliation (nor an instructor kind) for a
        // member, so no member is focused.
        const bool isFocused = false;

        // Only added when a term is in scope; with CampaignId 0 the @p1 parameter is still sent
        // but the clause does not reference it.
        var campaignClause = campaignId > 0
            ? "AND campaign_reference.CAMPAIGN_ID = @p1" : string.Empty;

        var staffClause = string.Empty;


        // The group, term and instructor clauses apply only to a focused staff member or
        // instructor. Everyone else gets every group they teach at the school, because
        // campaignClause and staffClause are only spliced in here.
        var groupClause = isFocused
            ? $"AND Classroom.CLASSROOM_GROUP = @p2 {campaignClause} {staffClause}"
            : string.Empty;

        var select =
            $"""
            SELECT 
            	system_group.group_id,
            	system_group.group_name AS "Group",
            	Track.record_id AS "TrackId",
            	Track.track_name AS "Track",
            	Campaign.record_id AS "CampaignId",
            	Campaign.campaign_name AS "Campaign",
            	Classroom.CLASSROOM_ID AS "ClassroomId",
            	Classroom.CLASSROOM_NAME AS "Classroom"
            FROM SIMS_CLASS_STAFF AS assignment
            INNER JOIN SIMS_CLASSES AS section ON assignment.CLASS_ID = section.CLASS_ID
            INNER JOIN SIMS_CLASSROOM AS Classroom ON section.CLASSROOM_ID = Classroom.CLASSROOM_ID 
            INNER JOIN SIMS_CLASSROOM_CAMPAIGN AS campaign_reference ON Classroom.CLASSROOM_ID = campaign_reference.CLASSROOM_ID
            INNER JOIN SIMS_INSTITUTION_CAMPAIGN AS Campaign ON campaign_reference.CAMPAIGN_ID = Campaign.record_id
            INNER JOIN msts_staff ON assignment.STAFF_ID = msts_staff.record_id
            INNER JOIN system_profile ON msts_staff.profile_id = system_profile.profile_id
            INNER JOIN SIMS_INSTITUTION_TRACK AS Track ON Classroom.track_id = Track.record_id
            INNER JOIN SIMS_INSTITUTION_CAMPAIGN AS campaign_catalog ON Track.track_campaign = campaign_catalog.record_id
            INNER JOIN system_group ON Classroom.CLASSROOM_GROUP = system_group.group_id
            WHERE 
            campaign_catalog.INSTITUTION_ID = @p0
            AND system_profile.account_id = @p3
            AND msts_staff.EMPLOYEE_EXTERNAL = 0
            {groupClause}
            """;

        await _repository.Db().Database.OpenConnectionAsync(token);

        // p2 (the affiliation's group) is only referenced when groupClause is present.
        var rows = await _repository.Db().Database.GetDbConnection()
            .QueryAsync<TrackGroupsModel>(select, new
            {
                p0 = schoolId,
                p1 = campaignId,
                p2 = (long?)null,
                p3 = _account!.Id,
            });

        foreach (var entry in rows)
        {
            yield return entry;
        }
    }
}
