/*
 * Serves dashboard statistics for an organization: a count for a named entity kind, approval
 * totals for such a kind, and staff counts grouped by gender, approval state, approval outcome and
 * department. Every action-result endpoint first asks the authorization service whether the caller
 * may read the organization or its staff, and answers with no content when refused. Entity-kind
 * endpoints turn the given string into an EntityKind, take its CLR type and query a fresh
 * DbContext set by property name. Staff and campaign queries go through the repository instead,
 * untracked and limited to rows without a DeletedOn date.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.API;
using galneTra.Security.Standard;
using galneTra.Platform;
using galneTra.Platform.Standard.Models.Dashboards;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Communication.Standard.Models;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Finance;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Standard.Models.Attributes;
using System.Runtime.CompilerServices;

using galneTra.Platform.Models.Security.Approvals;
using galneTra.Academics.Hr;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models.Definition;
using Task = System.Threading.Tasks.Task;


namespace galneTra.Academics;


/// <summary>
/// Provides endpoints for retrieving institutional statistics and metrics.
/// </summary>
public class StatisticController : ApiController<StatisticController>
{
    /// <summary>
    /// Checked before any query runs, so a refused caller never reaches the database.
    /// </summary>
    private IAuthzService authz;
    /// <summary>
    /// Typed on Account, yet used through Of&lt;Staff&gt;() and Of&lt;Campaign&gt;() to reach those
    /// sets.
    /// </summary>
    private IRepository<Account> repository;

    /// <summary>
    /// Initializes the controller.
    /// </summary>
    public StatisticController(IAuthzService authz, IRepository<Account> repository, Factory factory) : base(factory)
    {
        this.authz = authz;
        this.repository = repository;

    }

    /// <summary>
    /// Returns the count of a specified entity within an organization.
    /// </summary>
    [Produces<StatisticValue>]
    public async Task<IActionResult> Count(Id organizationId, string entity, CancellationToken token)
    {
        // On refusal control skips the try block and returns NoContent, not an error.
        if (await authz.Has<Organization>(organizationId, EntityAction.Read, token))
        {
            try
            {
                // A string that names no known kind yields null here, and the thrown exception
                // carries the raw entity text back to the caller through the catch below.
                var definition = EntityKind.Get((EntityKind)entity) ?? throw new InvalidCastException(entity);

                // The set is untyped, so the filter names the column as a string; the resolved
                // type has to map an OrganizationId readable as long.
                var value = await _factory.New<DbContext>().Set<object>(definition.Type!)
                    .Where(e => EF.Property<long>(e, "OrganizationId") == (long)organizationId)
                    .CountAsync(token);
                // The result is a list holding exactly one Total entry, so clients read counts the
                // same way they read multi-value statistics.
                var total = new StatisticValue(Lang.Total, value, null, null, null);
                return OkAt(new List<StatisticValue>(1) { total });
            }
            catch (InvalidCastException e)
            {
                return Error(e.Message);
            }
        }

        return NoContent;

    }

    /// <summary>
    /// Returns header information with approval statistics for a specified entity.
    /// </summary>
    [Produces<HeaderData>]
    public async Task<IActionResult> Header([FromQuery] string entity, [FromQuery] Id? id, [FromQuery(Name = "organization_id")] Id? organizationId, CancellationToken token)
    {
        // When no organization_id is given, the raw value passed to the check is null.
        if (await authz.Has<Organization>(organizationId?.Value, EntityAction.Read, token))
        {
            try
            {
                var definition = EntityKind.Get((EntityKind)entity) ?? throw new InvalidCastException(entity);
                // Viewing the set as IHaveApproval<long?> lets ApprovalStats reach ApprovalId and
                // Approval without knowing the concrete type.
                var query = _factory.New<DbContext>().Set<IHaveApproval<long?>>(definition.Type!);

                // With no organization given, the statistics cover every row of that kind.
                if (organizationId != null)
                {
                    // Converted once into a plain long, so both filter expressions capture a
                    // simple value.
                    long organization = organizationId.Value;
                    // A row without an organization of its own (an enrollment) is its campaign's.
                    query = definition.Type!.GetProperty("OrganizationId") is not null
                        ? query.Where(e => EF.Property<long>(e, "OrganizationId") == organization)
                        : query.Where(e => EF.Property<Campaign>(e, "Campaign").OrganizationId == organization);
                }

                var headerData = new HeaderData();

                // Runs three count queries one after another on the same filtered query.
                var stats = await ApprovalStats(query, token);
                headerData.Values = stats;

                return OkAt(headerData);
            }
            catch (InvalidCastException e)
            {
                return Error(e.Message);
            }
        }

        return NoContent;

    }

    private static async Task<List<StatisticValue>> CountStats<T>(IQueryable<T> query, CancellationToken token) where T : class
    {

        return new List<StatisticValue>(1)
        {
            new(Lang.Total, await query.CountAsync(token))
        };

    }
    
    /// <summary>
    /// Total counts every row; Pending counts rows with no approval plus rows whose approval is
    /// still pending; Approved needs an approval in the approved state. Rows in any other state
    /// appear only in Total. For example, 10 rows where 3 have no approval, 2 are pending, 4 are
    /// approved and 1 is in another state give Total 10, Pending 5 and Approved 4. The third
    /// argument gives each slice its colour.
    /// </summary>
    private static async Task<List<StatisticValue>> ApprovalStats<T>(IQueryable<T> query, CancellationToken token) where T : class, IHaveApproval<long?>
    {

        return new List<StatisticValue>(3)
        {
            new(Lang.Total, await query.CountAsync(token)),
            new(Lang.Pending, await query.CountAsync(e => e.ApprovalId == null || e.Approval!.Operation.State == ActionState.Pending, token), "#d97706"),
            new(Lang.Approved, await query.CountAsync(e => e.ApprovalId != null && e.Approval!.Operation.State == ActionState.Approved, token), "#16a34a")

        };

    }

    /// <summary>
    /// Returns the total staff count grouped by gender for interactive charting.
    /// </summary>
    [Produces<PieData>]
    public async Task<IActionResult> StaffsByGender(Id organizationId, CancellationToken token)
    {
        // Read rights are checked on Staff for the organization here, not on the organization
        // itself.
        if (await authz.Has<Staff>(organizationId, EntityAction.Read, token))
        {
            // Soft-deleted staff are left out, and each gender value becomes one slice named by
            // its enum member.
            var seriesData = await repository.Of<Staff>().AsNoTracking()
                    .Where(e => e.OrganizationId == (long)organizationId && e.DeletedOn == null)
                    .GroupBy(e => e.Account.Gender)
                    .Select(e => new NamedValue
                    {
                        Name = Enum.GetName(e.Key)!,
                        Value = e.Count()
                    })
                    .ToHashSetAsync(token);

            return OkAt(new PieData { Levels = [new ListValue { Values = seriesData }] });
        }

        return NoContent;
    }

    /// <summary>
    /// Returns the total staff metrics grouped by approval workflow state.
    /// </summary>
    [Produces<BarData>]
    public async Task<IActionResult> StaffsByApproval(Id organizationId, CancellationToken token)
    {
        if (await authz.Has<Staff>(organizationId, EntityAction.Read, token))
        {
            // Staff with no approval fall into the Pending group, so they merge with pending
            // approvals into one bar.
            var results = await repository.Of<Staff>().AsNoTracking()
                .Where(e => e.OrganizationId == (long)organizationId && e.DeletedOn == null)
                .GroupBy(e => e.ApprovalId == null ? ActionState.Pending : e.Approval!.Operation.State)
                .Select(e => new NamedValue
                {
                    Name = EnumExtensions.GetName(e.Key),
                    Value = e.Count()
                })
                .ToHashSetAsync(token);

            return OkAt(new BarData { Name = "Departments", Values = [new NamedValues<NamedValue> { Name = "Departments", Values = results }] });
        }

        return NoContent;
    }

    /// <summary>
    /// Returns the approval rate metrics (approved vs remaining) of total staff.
    /// </summary>
    [Produces<PieData>]
    public async Task<IActionResult> StaffsByApprovalRate(Id organizationId, CancellationToken token)
    {
        if (await authz.Has<Staff>(organizationId, EntityAction.Read, token))
        {
            // Only two buckets can result: approved staff, and everyone else labelled Disapproved,
            // which includes pending and other states.
            var results = await repository.Of<Staff>().AsNoTracking()
                .Where(e => e.OrganizationId == (long)organizationId && e.DeletedOn == null)
                .GroupBy(e => e.Approval!.Operation.State == ActionState.Approved ? "Approved" : "Disapproved")
                .Select(e => new NamedValue
                {
                    Name = e.Key,
                    Value = e.Count()
                })
                .ToHashSetAsync(token);

            return OkAt(new PieData { Levels = [new ListValue { Values = results }] });
        }

        return NoContent;
    }

    /// <summary>
    /// Returns the total staff metrics grouped by department.
    /// </summary>
    [Produces<BarData>]
    public async Task<IActionResult> StaffsBy(Id organizationId, CancellationToken token)
    {
        if (await authz.Has<Staff>(organizationId, EntityAction.Read, token))
        {
            // Staff without a department are filtered out, so unlike StaffsByCampaign no
            // empty-named bucket appears.
            var seriesData = await repository.Of<Staff>().AsNoTracking()
                        .Where(e => e.OrganizationId == (long)organizationId && e.DeletedOn == null && e.Department != null)
                        .GroupBy(e => e.Department)
                        .Select(e => new NamedValue
                        {
                            Name = e.Key!,
                            Value = e.Count()
                        })
                        .ToHashSetAsync(token);

            return OkAt(new BarData { Name = "Departments", Values = [new NamedValues<NamedValue> { Name = "Departments", Values = seriesData }] });
        }

        return NoContent;
    }

    /// <summary>
    /// Returns the staff counts of the campaign's organization by department, as the staff chart of
    /// the desktop reads them (an empty key counts the staff in no department).
    /// </summary>
    public async IAsyncEnumerable<KeyValue> StaffsByCampaign(Id campaignId, [EnumeratorCancellation] CancellationToken token)
    {
        // An unknown campaign ends the stream with no items instead of returning an error.
        var campaign = await repository.Of<Campaign>().AsNoTracking().FirstOrDefaultAsync(e => e.Id == (long)campaignId, token);
        if (campaign is null)
            yield break;

        // Counts staff of the campaign's owning organization; staff with no department form their
        // own group with a null key.
        var staff = await repository.Of<Staff>().AsNoTracking()
            .Where(e => e.OrganizationId == campaign.OrganizationId && e.DeletedOn == null)
            .GroupBy(e => e.Department)
            .Select(e => new
            {
                Name = e.Key,
                Value = e.Count()
            })
            .ToListAsync(token);

        // The grouped rows are fully loaded before the first item is yielded, so the database
        // query finishes before the caller sees any results.
        foreach (var stat in staff)
        {
            // A null department becomes an empty key, which the chart reads as staff in no
            // department.
            yield return new KeyValue(stat.Name ?? string.Empty, stat.Value);
        }
    }
}
