using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Scholarships;
using galneTra.Platform.API;
using galneTra.Security.Standard;
using galneTra.Platform;
using galneTra.Academics.Admissions.Services;
using galneTra.Platform.Models.Admissions;
using galneTra.Platform.Models.Scholarships;
using galneTra.Platform.Standard.Models.Collections;
using galneTra.Platform.Standard.Models.Dashboards;
using galneTra.Platform.Standard.Models.Types;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Directory;
using galneTra.Platform.Models.Documents;
using galneTra.Platform.Standard.Models.Documents;
using galneTra.Platform.Models.Operations;
using galneTra.Platform.Standard.Models.OpenAPI;
using galneTra.Communication.Standard.Emailing;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Academics.Admissions.Models;
using galneTra.Academics.Scheduling.Models;
using galneTra.Academics.Studies.Models;
using galneTra.Communication.Standard.Models;
using galneTra.Platform.Models.Academic;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Finance;
using galneTra.Platform.Models.Management;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Standard.Models.Attributes;
using galneTra.Platform.Standard.Models.Validation;
using System.Runtime.CompilerServices;

using galneTra.Platform.Models.Security.Approvals;
using galneTra.Academics.Hr;
using Task = System.Threading.Tasks.Task;


namespace galneTra.Academics;


/// <summary>
/// Provides endpoints for retrieving institutional statistics and metrics.
/// </summary>
public class StatisticController : ApiController<StatisticController>
{
    private IAuthzService authz;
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
        if (await AllowAccess<StatisticController>(o => o.Count(default!, default!, default) as object, authz, repository, CurrentMember.Id))
        {
            try
            {
                var definition = NamespaceResolver.Lookup(entity);

                var value = await definition.Getter(dbc)
                    .Where(e => e.OrganizationId == organizationId)
                    .CountAsync(token);
                var total = new StatisticValue(Lang.Total, value, null, null, null);
                return Ok(new List<StatisticValue>(1) { total });
            }
            catch (NamespaceResolver.ResolutionException e)
            {
                return BadRequest(e.Message);
            }
        }

        return NoContent();

    }

    /// <summary>
    /// Returns header information with approval statistics for a specified entity.
    /// </summary>
    [Produces<HeaderData>]
    public async Task<IActionResult> Header([FromQuery] string entity, [FromQuery] Id? id, [FromQuery(Name = "organization_id")] Id? organizationId, CancellationToken token)
    {
        if (await AllowAccess<StatisticController>(o => o.Header(default!, default, default, default) as object, authz, repository, CurrentMember.Id))
        {
            try
            {
                var query = NamespaceResolver.Lookup(entity)
                    .Getter(dbc);

                if (organizationId != null)
                {
                    query = query.Where(e => e.OrganizationId == organizationId);
                }

                var headerData = new HeaderData();

                var stats = await ApprovalStats(query, token);
                headerData.Stats = stats;

                return Ok(headerData);
            }
            catch (NamespaceResolver.ResolutionException e)
            {
                return BadRequest(e.Message);
            }
        }

        return NoContent();

    }

    private static async Task<List<StatisticValue>> CountStats<T>(IQueryable<T> query, CancellationToken token) where T : class
    {

        var stats = new List<StatisticValue>(1)
        {
            new(Lang.Total, await query.CountAsync(token))
        };

        return stats;

    }
    
    private static async Task<List<StatisticValue>> ApprovalStats<T>(IQueryable<T> query, CancellationToken token) where T : class, IHaveApproval<long?>
    {

        var stats = new List<StatisticValue>(3)
        {
            new(Lang.Total, await query.CountAsync(token)),
            new(Lang.Pending, await query.CountAsync(e => e.ApprovalId == null || e.Approval!.Operation.State == ActionState.Pending, token), "#d97706"),
            new(Lang.Approved, await query.CountAsync(e => e.ApprovalId != null && e.Approval!.Operation.State == ActionState.Approved, token), "#16a34a")

        };

        return stats;

    }

    /// <summary>
    /// Returns the total staff count grouped by gender for interactive charting.
    /// </summary>
    [Produces<PieData>]
    public async Task<IActionResult> StaffsByGender(Id organizationId, CancellationToken token)
    {
        if (await AllowAccess<StatisticController>(o => o.StaffsByGender(default!, default) as object, authz, repository, CurrentMember.Id))
        {
            var seriesData = await repository.AsNoTracking<Staff>()
                    .Where(e => e.OrganizationId == organizationId && e.State != ActionState.Void)
                    .GroupBy(e => e.Gender)
                    .Select(e => new NamedValue
                    {
                        Name = Enum.GetName(e.Key!.Value)!,
                        Value = e.Count()
                    })
                    .ToHashSetAsync(token);

            return Ok(new PieData([.. seriesData]));
        }

        return NoContent();
    }

    /// <summary>
    /// Returns the total staff metrics grouped by approval workflow state.
    /// </summary>
    [Produces<BarData>]
    public async Task<IActionResult> StaffsByApproval(Id organizationId, CancellationToken token)
    {
        if (await AllowAccess<StatisticController>(o => o.StaffsByApproval(default!, default) as object, authz, repository, CurrentMember.Id))
        {
            var results = await repository.AsNoTracking<Staff>()
                .Where(e => e.OrganizationId == organizationId && e.State != ActionState.Void)
                .GroupBy(e => e.Approval!.Operation.State)
                .Select(e => new NamedValue
                {
                    Name = EnumExtensions.GetName(e.Key),
                    Value = e.Count()
                })
                .ToHashSetAsync(token);

            return Ok(new BarData([.. results], ["Departments"]));
        }

        return NoContent();
    }

    /// <summary>
    /// Returns the approval rate metrics (approved vs remaining) of total staff.
    /// </summary>
    [Produces<PieData>]
    public async Task<IActionResult> StaffsByApprovalRate(Id organizationId, CancellationToken token)
    {
        if (await AllowAccess<StatisticController>(o => o.StaffsByApprovalRate(default!, default) as object, authz, repository, CurrentMember.Id))
        {
            var results = await repository.AsNoTracking<Staff>()
                .Where(e => e.OrganizationId == organizationId && e.State != ActionState.Void)
                .GroupBy(e => e.State == ActionState.Approved ? "Approved" : "Disapproved")
                .Select(e => new NamedValue
                {
                    Name = e.Key,
                    Value = e.Count()
                })
                .ToHashSetAsync(token);

            return Ok(new PieData([.. results]));
        }

        return NoContent();
    }

    /// <summary>
    /// Returns the total staff metrics grouped by department.
    /// </summary>
    [Produces<BarData>]
    public async Task<IActionResult> StaffsBy(Id organizationId, CancellationToken token)
    {
        if (await AllowAccess<StatisticController>(o => o.StaffsBy(default!, default) as object, authz, repository, CurrentMember.Id))
        {
            var seriesData = await repository.AsNoTracking<Staff>()
                        .Where(e => e.OrganizationId == organizationId && e.State != ActionState.Void && e.Department != null)
                        .GroupBy(e => e.Department)
                        .Select(e => new NamedValue
                        {
                            Name = e.Key!.Name!,
                            Value = e.Count()
                        })
                        .ToHashSetAsync(token);

            return Ok(new BarData([.. seriesData], ["Departments"]));
        }

        return NoContent();
    }

    /// <summary>
    /// Returns counts of staff members not yet registered for a campaign, grouped by organization.
    /// </summary>
    public async IAsyncEnumerable<KeyValue> StaffsByCampaign(Id campaignId, [EnumeratorCancellation] CancellationToken token)
    {
        var (defaultAccount, _, campaign) = await Campaigns(repository, campaignId, token);

        var staff = await repository.AsNoTracking<Staff>()
            .Join(repository.Set<DirectoryAccount>(), outer => outer.AccountId, inner => inner.Id, (outer, inner) => new { Account = inner, Staff = outer })
            .GroupJoin(repository.Set<Registration>().Where(e => e.CampaignId == campaign!.Id), i => (Id?)i.Staff.AccountId, o => o.AccountId, (i, o) => new { i.Account, i.Staff, Registration = o.SingleOrDefault() })
            .Where(e => e.Account.OrganizationId == defaultAccount.OrganizationId && e.Registration == null)
            .GroupBy(e => e.Account.OrganizationId)
            .Select(e => new
            {
                Name = e.Key.ToString(),
                Value = e.Count()
            })
            .ToListAsync(token);

        foreach (var stat in staff)
        {
            yield return new KeyValue(stat.Name, stat.Value);
        }
    }
}
