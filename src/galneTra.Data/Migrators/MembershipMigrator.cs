/*
 * Gives every account and organization that lacks a membership its own seeded Membership and links
 * it back by id, then makes sure each non-deleted organization's principal account holds some
 * permission there. Each membership is saved before its owner is updated, so its Id can be read
 * back. Counts of seeded rows go to _migrated. The permission pass runs after seeding and uses the
 * same context.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Models.Organizations;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Security.Standard;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Data.Migrators;

/// <summary>
/// Seeds memberships for accounts and organizations and makes sure each organization's principal holds permissions
/// </summary>
public class MembershipMigrator(Factory factory) : galneTra.Data.Standard.DataMigrator(factory)
{
    public override int Priority => 0;

    protected override async Task Migrate(CancellationToken token)
    {
        // One context serves both seeding loops and the permission pass, and is disposed when
        // Migrate returns.
        await using var _context = _dbFactory.New();

        /**
         * Seed memberships for accounts without memberships
         */
        foreach (var account in await _context.Set<Account>().IgnoreAutoIncludes().IgnoreQueryFilters()
                     .Where(e => e.MembershipId == null).ToListAsync(token))
        {
            var membership = new Membership()
            {
                Entity = "Account",
                EntityId = account.Id,
                Action = EntityAction.Seeded,
            };
            _context.Set<Membership>().Add(membership);
            // This save comes first so that membership.Id is set before the account points at it.
            await _context.SaveChangesAsync(token);

            account.MembershipId = membership.Id;
            _context.Set<Account>().Update(account);
            await _context.SaveChangesAsync(token);

            // Each account seeded adds one to both the Membership count and the Account count.
            _migrated.Increment((EntityKind)"Membership");
            _migrated.Increment((EntityKind)"Account");
        }

        /**
         * Seed memberships for organizations without memberships
         */
        foreach (var organization in await _context.Set<Organization>().IgnoreAutoIncludes().IgnoreQueryFilters()
                     .Where(e => e.MembershipId == null).ToListAsync(token))
        {
            var membership = new Membership
            {
                Entity = "Organization",
                EntityId = organization.Id,
                Action = EntityAction.Seeded,
            };
            _context.Set<Membership>().Add(membership);
            // Same two-save order as for accounts: the membership must hold its Id before the
            // organization refers to it.
            await _context.SaveChangesAsync(token);

            organization.MembershipId = membership.Id;
            _context.Set<Organization>().Update(organization);
            await _context.SaveChangesAsync(token);

            _migrated.Increment((EntityKind)"Membership");
            _migrated.Increment((EntityKind)"Organization");
        }

        var _authz = _factory.NewScoped<IAuthzService>();

        // The cast to long? lets an organization whose principal has no account project to a null
        // AccountId instead of failing.
        var admins = await _context.Set<Organization>()
            .IgnoreAutoIncludes().IgnoreQueryFilters()
            .Where(e => e.DeletedOn == null)
            .Select(e => new
            {
                e.Id,
                e.PrincipalId,
                Principal = new
                {
                    AccountId = (long?)e.Principal.AccountId
                }
            })
            .ToListAsync(token);

        foreach (var organization in admins)
        {
            // Unlike the queries above, this one keeps the context's query filters, so an account
            // they exclude is skipped like a missing one.
            var session = await _context.Set<Account>().Where(e => e.Id == organization.Principal.AccountId)
                .Select(e => new { e.Id }).FirstOrDefaultAsync(token);

            if (session == null)
            {
                continue;
            }

            // Administrator is granted only when the account has no permissions at all in that
            // organization. For example, principal account 3 with none in organization 7 gets
            // Administrator(3, 7), while any existing permission leaves it unchanged.
            if (!await _authz.AccountPermissions(session.Id, organization.Id, token: token).AnyAsync(token))
            {
                await _authz.Administrator(session.Id, organization.Id, token);
            }
        }
    }
}
