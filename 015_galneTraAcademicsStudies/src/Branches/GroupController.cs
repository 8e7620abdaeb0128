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
using galneTra.Platform.Models.Kinds.Organizations;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Security.Standard.Services;
using AutoMapper;
using galneTra.Data.Standard;
using galneTra.Platform.Models.Organizations.Members;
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
            galneTra.Academics.Models.Groups.Track.ForUpdate
                .Update<Track>(await DbContext.ForEveryTenancyIgnoreFavorOf.Set<Track>().FirstOrDefaultAsync(s => s.Id == entry.TrackId, token))
                .Pin(track =>
                {
                    // Empty number and description both fall back to the name, and an unset level
                    // becomes 1. The same defaults are applied on update so that both paths store
                    // the same values.
                    if (entry.Number.IsEmpty())
                        entry.Number = entry.Name;

                    if(entry.Description.IsEmpty())
                        entry.Description = entry.Name;

                    if (entry.Level == 0)
                        entry.Level = 1;
                })
            );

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
        => GetAsync(id, q => q.Include(v => v.Track));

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
        // Clients may omit filters entirely; the scope filters below are appended to this list.
        queryFilter.Filters ??= [];
        // The scope always comes from the signed-in submitter and overwrites whatever the client
        // sent.
        queryFilter.DataScope = Submitter.DataScope();

        if (queryFilter.DataScope.SchoolId > 0)
        {
            var schoolId = queryFilter.DataScope.SchoolId.ToString();
            // The school id is compared against TrackId here, so a school scope narrows by that
            // column value.
            queryFilter.Filters.Add(new() { Field = "TrackId", Value = schoolId });
        }

        if (queryFilter.DataScope.CampaignId > 0)
        {
            var campaignId = queryFilter.DataScope.CampaignId.ToString();
            // Restricts groups to those with an enrollment in the scoped term. DefaultIfEmpty
            // keeps the delimited list from being empty when no enrollments exist, so the In
            // filter still gets a value rather than an empty expression.
            queryFilter.PreFilter = new()
            {
                Filters =
                [
                    new() { Field = "Id", Operator = "In", Value = await DbContext.Set<Enrollment>()
                        .Where(t => t.CampaignId == queryFilter.DataScope.CampaignId)
                        .Select(t => t.GroupId.ToString())
                        .DefaultIfEmpty()
                        .Distinct()
                        .ToDelimitedStringAsync() },
                ],
            };
        }
        #endregion

        await foreach (var entry in DbContext.Set<Group>().AsNoTracking().ApplyFilter(queryFilter, groups)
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
        // Only groups whose TrackId equals the query's Id are returned, scoped through the
        // organization join. The client's sorting is applied, but its filters are not.
        await foreach (var entry in DbContext.Groups.AsNoTracking()
            .Where(d => d.TrackId == queryFilter.Id)
            .WithOrganization(DbContext.Set<Organization>().AsNoTracking())
            .ApplySorting(queryFilter)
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
        // Without inter-tenancy, terms come straight from the group. Otherwise they come from
        // every school the group is linked to, and Distinct removes terms shared between those
        // schools.
        if (this.DbContext.TenancyContext.UseInterTenancy == false)
        {
            await foreach (var entry in this.DbContext.Groups.AsNoTracking()
                .Where(s => s.Id == groupId)
                .SelectMany(s => s.Campaigns)
                .Distinct()
                .ApplySorting(new())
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
        else
        {
            await foreach (var entry in this.DbContext.SchoolGroups.AsNoTracking()
                .Where(s => s.GroupId == groupId)
                .SelectMany(s => s.School.Campaigns)
                .Distinct()
                .ApplySorting(new())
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
    }

    //# TRACK > GROUPS
    public async IAsyncEnumerable<GroupModel> TrackGroupsExcept([FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        // The track id comes in through Values rather than Id and is cast to a nullable long, so a
        // missing value gives an Id built from null.
        var id = new Id((long?)queryFilter.Values);
        Id[] groupIds = [.. await this.DbContext.Groups
            .ForInterTenancyOf<galneTra.Academics.Models.Groups.Group, Track>(this.DbContext.TenancyContext)
            .Where(s => s.TrackId == id).Select(s => s.Id).ToArrayAsync(token)];

        // Paging and sorting are carried over from the caller, but the caller's own filters are
        // replaced. Only the exclusion filter applies.
        var sp = new QueryFilter
        {
            Start = queryFilter.Start,
            Take = queryFilter.Take,
            Sorts = queryFilter.Sorts,
            Filters = groupIds.Length > 0
                ? [
                    new Filter
                    {
                        Field = "GroupId",
                        Operator = SQLOperator.NotIn,
                        Value = groupIds.ToByteIdentifierDelimitedExpression(),
                    },
                ]
                : [],
        };

        await foreach (var entry in DbContext.Set<Group>().AsNoTracking().ApplyFilter(sp)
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
        // This matches on the group's own id, so the list holds at most that one id.
        Id[] groupIds = [.. await this.DbContext.Groups
            .ForInterTenancyOf<galneTra.Academics.Models.Groups.Group, Track>(this.DbContext.TenancyContext)
            .Where(s => s.Id == groupId).Select(s => s.Id).ToArrayAsync(token)];

        // The filter set is only used for sorting below; ApplySorting reads Sorts, so the Filters
        // entry does not narrow the tracks.
        var queryFilter = new QueryFilter
        {
            Sorts = [new Sort { Field = "Position" }, new Sort { Field = "Name" }],
            Filters = groupIds.Length > 0
                ? [new Filter { Field = "GroupId", Operator = SQLOperator.NotIn, Value = groupIds.ToByteIdentifierDelimitedExpression() }]
                : [],
        };

        await foreach (var entry in this.DbContext.Tracks.AsNoTracking()
            .ApplySorting(queryFilter)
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
        var tenancy = this.DbContext.Set<galneTra.Academics.Models.Groups.Group>()
            .ForInterTenancyOf<galneTra.Academics.Models.Groups.Group, Track>(this.DbContext.TenancyContext);

        // Keys are group names, so two groups on the same track with the same name make
        // ToDictionaryAsync throw on the duplicate key. Passing a null trackId matches no groups.
        return await tenancy.Where(s => (long?)trackId == s.TrackId).AsNoTracking()
            .ToDictionaryAsync(s => s.Name, s => new Id(s.Id), token);
    }

    //# ENROLLED
    public async IAsyncEnumerable<EnrollmentModel> Enrolled([FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        queryFilter.Filters ??= [];
        // The group id from the query string is always appended, so a client cannot widen the
        // listing to other groups. A null Id yields an empty-string value.
        queryFilter.Filters.Add(new() { Field = "GroupId", Operator = "=", Value = queryFilter.Id.ToString() });

        // Campaign is included so the nested model can be filled, and it is mapped as null when
        // the enrollment has no term.
        await foreach (var entry in DbContext.Set<Enrollment>().AsNoTracking().ApplyFilter(queryFilter).Include(v => v.Campaign).AsAsyncEnumerable().WithCancellation(token))
        {
            yield return new()
            {
                Id = entry.Id,
                Status = entry.Status,
                CampaignId = entry.CampaignId,
                Campaign = entry.Campaign != null ? new galneTra.Platform.ViewModels.Organizations.Campaigns.CampaignModel
                {
                    Id = entry.Campaign.Id,
                    Name = entry.Campaign.Name,
                    StartOn = entry.Campaign.StartOn,
                    EndsOn = entry.Campaign.EndsOn,
                } : null,
            };
        }
    }

    //# GROUP THREE
    public async IAsyncEnumerable<TrackGroupsModel> GroupThree([FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        var campaignId = queryFilter.DataScope.CampaignId;
        var schoolId = queryFilter.DataScope.SchoolId;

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
        await DbContext.Database.CheckConnectionAsync();

        var rows = await DbContext.Database.GetDbConnection()
            .QueryAsync<TrackGroupsModel>(select + prefix, new { p0 = schoolId, p1 = campaignId, p2 = Submitter.Account.Id });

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
        var campaignId = queryFilter.DataScope.CampaignId;
        var schoolId = queryFilter.DataScope.SchoolId;

        var isFocused =
            Submitter is { Kind: MemberKind.Staff or MemberKind.Instructor }
            && Submitter?.Affiliation != null
            && (Submitter.Affiliation.Kind == AffiliationKind.Homeroom 
            || Submitter.Affiliation.Status == AffiliationStatus.Focused);

        // Only added when a term is in scope; with CampaignId 0 the @p1 parameter is still sent
        // but the clause does not reference it.
        var campaignClause = campaignId > 0
            ? "AND campaign_reference.CAMPAIGN_ID = @p1" : string.Empty;

        var staffClause = Submitter.Kind == MemberKind.Instructor
            ? "AND msts_staff.EMPLOYEE_EXTERNAL = 0" : string.Empty;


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

        await DbContext.Database.CheckConnectionAsync();

        // Affiliation may be null for members who are not focused, so p2 can be null. It is only
        // referenced when groupClause is present, and that requires a non-null Affiliation.
        var rows = await DbContext.Database.GetDbConnection()
            .QueryAsync<TrackGroupsModel>(select, new
            {
                p0 = schoolId,
                p1 = campaignId,
                p2 = Submitter.Affiliation?.GroupId,
                p3 = Submitter.Account.Id,
            });

        foreach (var entry in rows)
        {
            yield return entry;
        }
    }
}
