using galneTra.Platform.API;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Dashboards;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Security.Memberships.Forms;
using galneTra.Security.Standard;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Lang = galneTra.Platform.Standard.Lang;
using TeamModel = galneTra.Platform.ViewModels.Hr.Staffs.TeamModel;

namespace galneTra.Platform.Organizations;

/// <summary>
/// Organization team per organization.
/// </summary>
public class TeamController : ApiController<Team, TeamModel, TeamCreateForm, TeamUpdateForm, TeamController>
{
    /// <summary>
    /// Create a new instance of <see cref="TeamController"/>.
    /// </summary>
    /// <param name="factory"></param>
    public TeamController(Standard.Constructs.Types.Factory factory) : base(factory)
    {
    }

    /// <summary>
    /// Create a team.
    /// </summary>
    /// <param name="organizationId"></param>
    /// <param name="form"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    public Task<IActionResult> Add(Id organizationId, TeamCreateForm form, CancellationToken token)
        => AddAsync(form, async entry =>
        {
            ArgumentException.ThrowIfNullOrWhiteSpace(form.Name, nameof(form.Name));

            // A found parent team is used for the write check; otherwise a throwaway team carrying
            // only the organization id stands in for it.
            var parent = await _repository.Of<Team>(true)
                .FirstOrDefaultAsync(form.ParentId, token);
            var organization = parent ?? new()
            {
                OrganizationId = organizationId,
            };
            // The write check runs before the membership group is created, so a refused call
            // creates no group.
            await EnsureCanWrite(organization);

            // Without a membership form a registered one is created; the entity kind is always
            // forced to "Team", whatever the caller sent.
            var membership = await _memberships.Create((form.Membership ?? new MembershipCreateForm
            {
                Action = EntityAction.REGISTERED,
            }) with
            {
                Entity = (EntityKind)"Team",
            }, token);
            ArgumentNullException.ThrowIfNull(membership, nameof(membership));

            entry.MembershipId = membership.Id;
            // The navigation is cleared so that only the id links the team to its membership.
            entry.Membership = null;
            entry.OrganizationId = organizationId;
            // A team with no parent becomes a sub group of the organization's own membership
            // group.
            if (parent is not null) await _memberships.AddSubGroup(parent.MembershipId, membership.Id, token);
            else await _memberships.AddSubGroup(await _memberships.MembershipId<Organization>(organizationId, token), membership.Id,
                token);

            return Ok;
        });

    /// <inheritdoc/>
    [Produces(typeof(TeamModel))]
    public async Task<IActionResult> Get(Id id, CancellationToken token)
    {
        var entry = await GetAsync<TeamModel>(id);
        if (entry == null) return NotFoundAt<Team>(id);
        // The member count is taken from the membership service, not stored on the team.
        entry.Count = await _memberships.Count(entry.MembershipId, true, token);
        return OkAt(entry);
    }

    /// <summary>
    /// Delete the team and its associated group; its sub teams are moved to its parent.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    public Task<IActionResult> Delete(Id id, CancellationToken token)
        => DeleteAsync(id, async entry =>
        {
            var membership = await _memberships.Get(entry.MembershipId, token);
            if (membership is null)
                return Error(Lang.Membership_not_found_);
            await EnsureCanWrite(entry);

            var adminTeamId = await _repository.Where(e => e.OrganizationId == entry.OrganizationId)
                .OrderBy(e => e.CreatedOn)
                .Select(e => e.MembershipId).FirstOrDefaultAsync(token);
            // The admin team is taken to be the organization's earliest created team; comparing by
            // membership id means deleting it is refused.
            if (adminTeamId == entry.MembershipId)
                return Error(Lang.Cannot_delete_the_admin_team_);

            // Sub team ids are read first and each team reloaded, so the query is not kept open
            // while sub teams are updated.
            var subTeamIds = await _repository.Of<Team>(true).Where(e => e.ParentId == entry.Id)
                .Select(e => e.Id).ToListAsync(token);
            var parent = await _repository.Of<Team>(true)
                .FirstOrDefaultAsync(entry.ParentId, token);
            foreach (var subTeamId in subTeamIds)
            {
                var subTeam = await _repository.Of<Team>(true)
                    .FirstAsync(subTeamId, token);

                // Each sub team is detached from this team's group and re-parented to this team's
                // parent; a null parent leaves it at the top level, under the organization's group.
                await _memberships.RemoveSubGroup(entry.MembershipId, subTeam.MembershipId, token)
                    .Throw();
                if (parent is not null) await _memberships.AddSubGroup(parent.MembershipId, subTeam.MembershipId, token).Throw();
                else await _memberships.AddSubGroup(await _memberships.MembershipId<Organization>(entry.OrganizationId, token),
                    subTeam.MembershipId, token).Throw();
                await _repository.Update(subTeam)
                    .Set(e => e.ParentId, entry.ParentId)
                    .SaveAsync(token);
            }

            // The group is deleted only after every sub team has been moved, so no sub team is
            // left pointing at a removed group.
            await _memberships.Delete(entry.MembershipId, token).Throw();

            return Ok;
        });

    /// <summary>
    /// Add another team or/and a user account to a team.
    /// 
    /// An account can be member of one team.
    /// A team can be member of another team.
    /// To add a team to a team, use the 'team_id' query parameter,
    /// otherwise it will assume adding an account (the 'account_id' parameter instead).
    /// </summary>
    /// <param name="id"></param>
    /// <param name="accountId"></param>
    /// <param name="subTeamId"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    [HttpPatch]
    [Route("member/{id}")]
    public async Task<IActionResult> Add(Id id,
        [FromQuery(Name = "account_id")] Id? accountId,
        [FromQuery(Name = "team_id")] Id? subTeamId,
        CancellationToken token)
    {
        var team = await _repository.Of<Team>(true)
            .Include(e => e.Children)
            .FirstAsync(id, token);
        await EnsureCanWrite(team);

        // When team_id is given, the account_id parameter is ignored.
        var subTeam = subTeamId.HasValue
            ? await _repository.Of<Team>(true)
                .FirstAsync(subTeamId.Value, token)
            : null;
        if (subTeam is not null)
        {
            // Writing is required on both teams, since the sub team's parent changes.
            await EnsureCanWrite(subTeam);
            if (subTeam.OrganizationId != team.OrganizationId)
            {
                return Error(string.Format(Lang.Add__0__and__1__does_not_belong_to_the_same_organization_, subTeam.Name, team.Name));
            }
            // A team already listed among the sub team's groups is refused rather than added
            // twice.
            if (await _memberships.Groups(subTeam.MembershipId, token)
                .AnyAsync(e => e == team.MembershipId, token))
            {
                return Error(string.Format(Lang.Add__0__is_already_a_member_of__1__, team.Name, subTeam.Name));
            }

            await _memberships.AddSubGroup(team.MembershipId,
                subTeam.MembershipId, token).Throw();
            return await _repository.Update(subTeam)
                .Set(e => e.ParentId, team.Id).SaveAsync(token);
        }

        // With no sub team, the account is granted access to the team.
        return await _authz.Grant(team.Id, accountId, token);
    }

    /// <summary>
    /// Team members.
    /// </summary>
    /// <param name="teamId"></param>
    /// <param name="pagingFilter"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    [Produces<NamedValue[]>]
    [HttpGet("[action]/{teamId}")]
    public async IAsyncEnumerable<NamedValue> Members([FromRoute] Id teamId,
        [FromQuery] PagingFilter pagingFilter, [EnumeratorCancellation] CancellationToken token)
    {
        var team = await _repository.Of<Team>(true)
            .FirstAsync(teamId, token);
        await EnsureCanRead(team);

        // Members are made distinct before paging, so Skip and Take count unique accounts.
        await foreach (var accountId in _memberships.Members(team.MembershipId, false, token)
            .Distinct()
            .Skip(pagingFilter.Skip)
            .Take(pagingFilter.Take)
            .WithCancellation(token))
        {
            var value = await _repository.Of<Account>(true)
                .Where(e => e.Id == accountId)
                .Select(e => new
                {
                    e.Id,
                    Name = e.FirstName + " " + e.LastName,
                }).FirstOrDefaultAsync(token);
            // An account that is not found still yields an entry, with a null id and name.
            yield return new NamedValue((Id)value?.Id, value?.Name);
        }
    }
}
