/*
 * Answers whether an account may act on a kind of record, or on one record of it, and records or
 * withdraws such rights. A right is a Permission row naming a grantor membership, an entity kind,
 * an optional record id, an action and a membership group of its own; a grantee holds the right by
 * being a sub-group of that group. Grants find or create the row through Create and change
 * sub-groups through the membership service, while every check builds a MembershipContext for the
 * membership service's Has. The Ensure methods turn a failed check into the exception from
 * ForbidBy, and Workspace assembles what the client is shown for an organization.
 */
using AutoMapper;
using galneTra.Data.Standard.Extensions;
using galneTra.Platform.Extensions;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Security.Identity;
using UxSpace = galneTra.Platform.Models.Security.Authorization.Enums.UxSpace;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Modularity;
using galneTra.Platform.Standard.Models.Security.Definition;
using galneTra.Platform.Telemetry;
using galneTra.Platform.ViewModels.Security;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Memberships.Forms;
using galneTra.Platform.ViewModels.Security.Privileges;
using galneTra.Platform.ViewModels.Shared.CulturePreferences;
using galneTra.Security.Standard;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Security.Authorization.Authz;

public partial class AuthzService(AppModuleList _modules, Factory _factory) : BaseAPI(_factory), IAuthzService
{
    #region Objects

    /// <summary>
    /// The application modules whose Apps supply the permission catalog and whose spaces Workspace
    /// gathers.
    /// </summary>
    private AppModuleList _moduleList = _modules;
    /// <summary>
    /// Each lazy service is made by the factory on its first Value and then reused by every method
    /// of this instance.
    /// </summary>
    private readonly Lazy<IMembershipService> _memberships = new(_factory.New<IMembershipService>);
    private readonly Lazy<IRepository<Permission>> _repository = new(_factory.New<IRepository<Permission>>);

    #endregion

    #region Methods

    /// <summary>
    /// Sets the grantee's right on one kind, or one record of it, to exactly context.Action. It
    /// first withdraws the rows the new action replaces and then, unless the action is Self, joins
    /// the grantee to the group of the matching row. Self therefore only revokes, and Reset relies
    /// on that.
    /// </summary>
    public async Task<IActionResult> Grant(MembershipContext context, CancellationToken token)
    {
        try
        {
            _ = context ?? throw new ArgumentNullException(nameof(context));
            ArgumentNullException.ThrowIfNull(context.GrantorId, nameof(context.GrantorId));

            // An account is turned into its membership id and AccountId is cleared, so from here
            // on only MembershipId names the grantee.
            if (context.AccountId != null)
            {
                context.MembershipId = await _memberships.Value.MembershipId<Account>(context.AccountId, token);
                context.AccountId = null;
            }

            // A grant needs a real kind: a missing kind or the "Default" kind ends with an error
            // result before anything is read or changed.
            if (context.EntityKind == null || context.EntityKind == (EntityKind)"Default")
                return Error(Lang.Entity_is_required);


            await using var repository = _repository.Value.Of<Permission>(false)
                .WithoutTracking();

            // No action is passed, so rows of every action come back: the grantee's own rows and
            // those reached through one or two levels of sub-groups.
            var permissions = await Permissions(context.GrantorId, context.MembershipId, context.EntityKind,
                                     entityId: context.EntityId)
                .ToListAsync(cancellationToken: token);


            // With a record id, only rows on that record are replaced. Without one, kind-wide rows
            // and any row whose action is at or below the new one are replaced. Example: the
            // grantee holds kind-wide Everything and Read on record 5, and the new action is Read
            // with no record; both rows are selected, since the first has no record and the second
            // is Read.
            var toRemove = permissions.Where(e => context.Action is EntityAction.Self ||
                                                  (!context.EntityId.IsEmpty()
                                                      ? e.EntityId == context.EntityId
                                                      : e.EntityId.IsEmpty() || e.Action <= context.Action))
                .Select(e => e.MembershipId)
                .ToArray();

            // A row is a reduction when its action is above the new one. In the example above,
            // only the Everything row counts. With Self, every row that is replaced counts as a
            // reduction.
            long[] toUpdate = context.Action is EntityAction.Self
                ? toRemove
                : permissions.Where(e => e.Action > context.Action &&
                                         toRemove.Contains(e.MembershipId))
                    .Select(e => e.MembershipId)
                    .ToArray();

            // Any reduction is refused when the grantee is the membership of the account in
            // _account. That caller then gets a Forbidden result, and nothing has been removed at
            // this point.
            if (toUpdate.Length > 0)
            {
                var account = await _memberships.Value.MembershipId<Account>(_account.Id, token);
                if (account == context.MembershipId)
                    return new Error(Lang.You_cannot_revoke_or_reduce_their_own_permissions__Please_have_another_account_perform_this_action_)
                        { Status = System.Net.HttpStatusCode.Forbidden };
            }

            // Removal comes before adding so that the grantee ends with one action. Throw makes a
            // failed removal reach the catch, which logs it and reports a generic failure.
            await _memberships.Value.RemoveSubGroups(context.MembershipId, toRemove, token)
                .Throw();

            // Create returns the existing row for grantor, kind, record and action, or a new one
            // with a fresh group. The grantee joins that group, and the membership service's
            // result is returned as it is.
            if (context is { Action: > EntityAction.Self })
            {
                var permission = await Create(context, token);
                return await _memberships.Value.AddSubGroup(permission.MembershipId, context.MembershipId, token);
            }
        }
        catch (Exception e)
        {
            _logger.Error(e);
            return Error(Lang.Failed_to_grant_privileges);
        }

        return Ok;
    }

    /// <summary>
    /// Grants on one stored record. The grantor is the membership of the organization the record
    /// belongs to, and the account is passed through as AccountId for the main Grant to convert.
    /// </summary>
    public async Task<IActionResult> Grant(IRootEntity entity, long? accountId, EntityAction action,
        CancellationToken token)
    {
        try
        {
            _ = entity ?? throw new ArgumentNullException(nameof(entity));
            _ = accountId ?? throw new ArgumentNullException(nameof(accountId));
            if (entity.Id.IsEmpty())
                return Error(string.Format(Lang.Create__0__is_not_defined, nameof(entity.Id)));

            // A record that resolves to no organization cannot be granted, because there would be
            // no grantor membership.
            var organizationId = await _repository.Value.Db()
                .GetOrganizationId(entity, token);

            if (organizationId == null)
                return Error(string.Format(Lang.Create__0__is_not_defined, "organizationId"));

            var grantor = await _memberships.Value.MembershipId<Organization>(organizationId, token);


            return await Grant(new MembershipContext
            {
                GrantorId = grantor, AccountId = accountId, EntityKind = entity.Kind(),
                EntityId = entity.Id,
                Action = action
            }, token);
        }
        catch (Exception e)
        {
            _logger.Error(e);
            return Error(Lang.Failed_to_grant_privileges);
        }
    }

    /// <summary>
    /// Gives the account Everything on each kind in the module catalog whose entity has the Self
    /// scope. For a top-level organization, meaning one with no ParentId, kinds with the Public
    /// scope are added too. FirstAsync throws when the organization does not exist, and the catch
    /// turns that into the administrator error.
    /// </summary>
    public async Task<IActionResult> Administrator(long accountId, long? organizationId, CancellationToken token)
    {
        try
        {
            var organization = await _repository.Value.Of<Organization>(true)
                .Where(e => e.Id == organizationId)
                .Select(e => new { e.Id, e.ParentId, e.MembershipId })
                .FirstAsync(token);

            // The organization's stored MembershipId is used when present; otherwise the
            // membership service looks one up.
            var organizationMembershipId = organization.MembershipId ??
                                           await _memberships.Value.MembershipId<Organization>(organizationId, token);
            var accountMembershipId = await _memberships.Value.MembershipId<Account>(accountId, token);

            var permissions = Permissions()
                .ToList();

            var grants = permissions
                .Where(e => e.Entity.Has(PermissionScope.Self));

            if (organization.ParentId is null)
                grants = grants.Union(
                    permissions.Where(e => e.Entity.Has(PermissionScope.Public))
                );

            // Permissions() joins the catalogs of all apps and may repeat a kind, so DistinctBy
            // leaves one grant per kind. Each grant then replaces whatever the account held on
            // that kind.
            return await Grant(grants
                    .DistinctBy(e => e.Entity)
                    .Select(e => (MembershipContext)e with
                    {
                        GrantorId = organizationMembershipId,
                        MembershipId = accountMembershipId,
                        Action = EntityAction.Everything
                    }),
                token);
        }
        catch (Exception e)
        {
            _logger.Error(e);
            return Error(Lang.Failed_to_grant_administrator_privileges);
        }
    }

    /// <summary>
    /// Adds the account to the team's membership group. The team must exist, and the account must
    /// be staff in the team's organization.
    /// </summary>
    public async Task<IActionResult> Grant(long? teamId, long? accountId, CancellationToken token)
    {
        try
        {
            _ = accountId ?? throw new ArgumentNullException(nameof(accountId));

            var team = await _repository.Value.Of<Team>(true)
                .FirstAsync(teamId, token);

            // The staff row is read only to prove that it exists: FirstAsync throws when it is
            // missing, and the catch reports the membership failure.
            var member = await _repository.Value.Of<Staff>(true)
                .FirstAsync(e => e.OrganizationId == team.OrganizationId && e.AccountId == accountId, token);

            var membership = await _memberships.Value.Get(team.MembershipId, token);

            if (membership is null)
                return Error(Lang.Membership_not_found_);

            return await _memberships.Value.Add(membership.Id, accountId, token);
        }
        catch (Exception e)
        {
            _logger.Error(e);
            return Error(Lang.Failed_to_grant_membership_);
        }
    }

    /// <summary>
    /// Links the rights on the stored record (entity, entityId) to rights on entry. The group
    /// behind read on the stored record becomes a Read grantee on entry, and the group behind
    /// Everything becomes an Everything grantee. Errors are logged and returned as they are.
    /// </summary>
    public async Task<IActionResult> Grant(
        IRootEntity entry,
        EntityKind entity,
        long? entityId, CancellationToken token)
    {
        try
        {
            var dbEntry = await _repository.Value.FirstOrDefaultAsync(entity, entityId, token);
            ArgumentNullException.ThrowIfNull(dbEntry);

            var def = dbEntry.Define();
            // A definition without GetOrganization falls back to organization id 1.
            var organizationId = def?.GetOrganization is not null
                ? await def.GetOrganization(dbEntry, _repository.Value.Db(), token)
                : 1;

            if (organizationId is null)
                return default;

            var grantor = await _memberships.Value.MembershipId<Organization>(organizationId, token);

            // Both rows are found or created with their own groups; the groups, not accounts, are
            // what the two grants below hand on.
            var newPermission = await Create(new MembershipContext
            {
                GrantorId = grantor,
                EntityKind = dbEntry.Kind(),
                EntityId = dbEntry.Id,
                Action = EntityAction.Read
            }, token);

            var writePermission = await Create(new MembershipContext
            {
                GrantorId = grantor,
                EntityKind = dbEntry.Kind(),
                EntityId = dbEntry.Id,
                Action = EntityAction.Everything
            }, token);

            // Each inner Grant goes through the full replace logic with the stored record's group
            // as the grantee. Throw turns a failed result into an exception, so a failed read link
            // stops the write link from being made.
            await Grant(new MembershipContext
            {
                GrantorId = grantor,
                MembershipId = newPermission.MembershipId,
                EntityId = entry.Id,
                EntityKind = entry.Kind(),
                Action = EntityAction.Read
            }, token).Throw();

            await Grant(new MembershipContext
            {
                GrantorId = grantor,
                MembershipId = writePermission.MembershipId,
                EntityId = entry.Id,
                EntityKind = entry.Kind(),
                Action = EntityAction.Everything
            }, token).Throw();
        }
        catch (Exception e)
        {
            _logger.Error(e);
            return Error(e);
        }

        return Ok;
    }

    /// <summary>
    /// The check itself lives in the membership service; every Can, Has and Ensure overload below
    /// ends here.
    /// </summary>
    public Task<bool> Has(MembershipContext context, CancellationToken token)
    {
        return _memberships.Value.Has(context, token);
    }

    /// <summary>
    /// The grantor's permission row for the context's kind, record and action (one row each, see the unique
    /// index), created with a membership group of its own when there is none yet.
    /// </summary>
    public async Task<Permission> Create(MembershipContext context, CancellationToken token)
    {
        // The lookup matches grantor, kind, record and action exactly, so Read and Everything on
        // the same record are separate rows with separate groups.
        var permission = await _repository.Value.Of<Permission>(true)
            .FirstOrDefaultAsync(e => e.GrantorId == context.GrantorId && e.Entity == context.EntityKind &&
                                      e.EntityId == context.EntityId && e.Action == context.Action, token);
        if (permission is not null)
            return permission;

        var membership = await _memberships.Value.Create(new MembershipCreateForm
            { Entity = context.EntityKind, EntityId = context.EntityId, Action = context.Action }, token);

        // The row copies the context but takes the new group's id as MembershipId. Whatever
        // grantee the caller put in MembershipId is therefore not stored in the row.
        permission = (Permission)(context with { MembershipId = membership!.Id });
        await _repository.Value.AddAsync(permission, token).Throw();
        return permission;
    }

    /// <summary>
    /// The organization and entity kind a filter is about: the filter's organization, else the one the kind's
    /// definition resolves from the filter's entity id. Forbidden when neither gives one.
    /// </summary>
    public async Task<(long, EntityKind)> Get<TSearchFilter>(TSearchFilter queryFilter, CancellationToken token)
        where TSearchFilter : SearchFilter
    {
        var entity = (EntityKind)queryFilter.Entity;
        // Definition may be null, and then only the filter's own organization can supply one.
        var getOrganization = Definition(entity)?.GetOrganizationById;
        // A set OrganizationId wins even when the kind could resolve an organization from the
        // entity id.
        var organizationId = queryFilter.OrganizationId?.Value ?? (getOrganization is null
            ? null
            : await getOrganization(queryFilter.EntityId, _repository.Value.Db(), token));

        return (organizationId ?? throw ForbidBy(entity, queryFilter.Action), entity);
    }

    /// <summary>
    /// Applies many grants one after another under a single error result.
    /// </summary>
    public async Task<IActionResult> Grant(IEnumerable<MembershipContext> permissions,
        CancellationToken token)
    {
        try
        {
            // WithMaxThreadCount(1) keeps grants from overlapping, since each one reads rows and
            // then writes through the same repository. Throw on an inner grant turns its failed
            // result into an exception, so a failure reaches the catch and the method reports one
            // generic failure.
            await permissions.RunAsync(async context => { await Grant(context, token).Throw(); }, token: token)
                .WithMaxThreadCount(1)
                .Throw();
        }
        catch (Exception e)
        {
            _logger.Error(e);
            return Error(Lang.Failed_to_grant_privileges);
        }

        return Ok;
    }

    /// <summary>
    /// Like the other Has checks, but for the account passed in. The organization comes from Get,
    /// so a filter without one can still resolve it through the kind's definition or be forbidden.
    /// </summary>
    public async Task<bool> Has<TSearchFilter>(long accountId, TSearchFilter queryFilter,
        CancellationToken token)
        where TSearchFilter : SearchFilter
    {
        var (organizationId, entity) = await Get(queryFilter, token);

        return await Has(new MembershipContext
        {
            GrantorId = await _memberships.Value.MembershipId<Organization>(organizationId, token),
            AccountId = accountId,
            EntityKind = entity,
            EntityId = queryFilter.EntityId,
            Action = queryFilter.Action ?? throw new ArgumentNullException(nameof(queryFilter.Action))
        }, token);
    }

    /// <summary>
    /// Ids of the records of kind T on which the account in _account holds the action, as granted
    /// by context.GrantorId. Kind-wide rows have no record id and are dropped. Only GrantorId and
    /// Action are read from context.
    /// </summary>
    public async Task<long[]> Ids<T>(MembershipContext context, CancellationToken token)
    {
        // This overwrites EntityKind on the object the caller passed in.
        context.EntityKind = typeof(T).Kind();

        var accountMembership = await _memberships.Value.MembershipId<Account>(_account.Id, token);

        // A Read request also matches Everything rows, as the Permissions query does for every
        // Read filter.
        var permissions = await Permissions(context.GrantorId, accountMembership, entity: context.EntityKind,
                action: context.Action)
            .Where(e => e.EntityId != null)
            .Select(e => e.EntityId)
            .ToArrayAsync(token);

        return permissions.Cast<long>().ToArray();
    }

    /// <summary>
    /// The with expression makes a copy, so the caller's context keeps its Action and the
    /// EntityKind set by Ids lands on the copy.
    /// </summary>
    public Task<long[]> ReadIds<T>(MembershipContext context, CancellationToken token)
    {
        return Ids<T>(context with { Action = EntityAction.Read }, token);
    }

    /// <summary>
    /// Checks the account in _account against one loaded record.
    /// </summary>
    public async Task<bool> Has(IRootEntity entity, EntityAction entityAction, CancellationToken token)
    {
        var organizationId = await _repository.Value.Db()
            .GetOrganizationId(entity, token);
        // When no organization exists yet, acting on an organization that has none of its own is
        // allowed without a check. This lets the first organization be set up.
        var isPlatformAdmin = !organizationId.HasValue
                              && entity is Organization
                              && !await _repository.Value.Of<Organization>(true).AnyAsync(token);
        if (isPlatformAdmin) return true;

        // The record itself travels as Entity along with its kind and id, for the membership
        // service to use.
        return await Has(new MembershipContext
        {
            GrantorId = await _memberships.Value.MembershipId<Organization>(organizationId, token),
            AccountId = _account.Id,
            EntityKind = entity.Kind(),
            EntityId = entity.Id.OrNull(),
            Entity = entity,
            Action = entityAction
        }, token);
    }

    public async Task<bool> Has<T>(long? organizationId, long? entityId, EntityAction entityAction,
        CancellationToken token)
    {
        return await Has(new MembershipContext
        {
            GrantorId = await _memberships.Value.MembershipId<Organization>(organizationId, token),
            AccountId = _account.Id,
            EntityKind = typeof(T).Kind(),
            EntityId = entityId,
            Action = entityAction
        }, token);
    }

    /// <summary>
    /// Everything counts as write across all these overloads, and Read as read.
    /// </summary>
    public async Task<bool> CanWrite<T>(long? organizationId, long? entityId, CancellationToken token)
    {
        return await Has(new MembershipContext
        {
            GrantorId = await _memberships.Value.MembershipId<Organization>(organizationId, token),
            AccountId = _account.Id,
            EntityKind = typeof(T).Kind(),
            EntityId = entityId,
            Action = EntityAction.Everything
        }, token);
    }

    /// <summary>
    /// No organization is passed, so the grantor is whatever MembershipId&lt;Organization&gt; gives
    /// for null.
    /// </summary>
    public Task<bool> CanWrite<T>(long? entityId, CancellationToken token)
    {
        return CanWrite<T>(null, entityId, token);
    }

    public async Task<bool> CanRead<T>(long? organizationId, long? entityId, CancellationToken token)
    {
        return await Has(new MembershipContext
        {
            GrantorId = await _memberships.Value.MembershipId<Organization>(organizationId, token),
            AccountId = _account.Id,
            EntityKind = typeof(T).Kind(),
            EntityId = entityId,
            Action = EntityAction.Read
        }, token);
    }

    /// <summary>
    /// Unlike Get, only the filter's own OrganizationId names the grantor here; nothing is resolved
    /// from the entity id.
    /// </summary>
    public async Task<bool> CanRead<TSearchFilter>(TSearchFilter queryFilter, CancellationToken token)
        where TSearchFilter : SearchFilter
    {
        return await Has(new MembershipContext
        {
            GrantorId = await _memberships.Value.MembershipId<Organization>(queryFilter.OrganizationId, token),
            AccountId = _account.Id,
            EntityKind = (EntityKind)queryFilter.Entity,
            EntityId = queryFilter.EntityId,
            Action = EntityAction.Read
        }, token);
    }

    public async Task<bool> CanWrite<TSearchFilter>(TSearchFilter queryFilter, CancellationToken token)
        where TSearchFilter : SearchFilter
    {
        return await Has(new MembershipContext
        {
            GrantorId = await _memberships.Value.MembershipId<Organization>(queryFilter.OrganizationId, token),
            AccountId = _account.Id,
            EntityKind = (EntityKind)queryFilter.Entity,
            EntityId = queryFilter.EntityId,
            Action = EntityAction.Everything
        }, token);
    }

    public async Task<bool> CanRead(long? organizationId, EntityKind entityKind, long? entityId,
        CancellationToken token)
    {
        return await Has(new MembershipContext
        {
            GrantorId = await _memberships.Value.MembershipId<Organization>(organizationId, token),
            AccountId = _account.Id,
            EntityKind = entityKind,
            EntityId = entityId,
            Action = EntityAction.Read
        }, token);
    }

    public async Task<bool> CanWrite(long? organizationId, EntityKind entityKind, long? entityId,
        CancellationToken token)
    {
        return await Has(new MembershipContext
        {
            GrantorId = await _memberships.Value.MembershipId<Organization>(organizationId, token),
            AccountId = _account.Id,
            EntityKind = entityKind,
            EntityId = entityId,
            Action = EntityAction.Everything
        }, token);
    }

    /// <summary>
    /// The throwing form of the check for the account in _account; it returns normally only when
    /// the check passes.
    /// </summary>
    public async Task Ensure(
        long? organizationId,
        EntityKind entity,
        long? entityId,
        EntityAction action,
        CancellationToken token)
    {
        var grantor = await _memberships.Value
            .MembershipId<Organization>(organizationId, token);

        var isOk = await Has(new MembershipContext
        {
            GrantorId = grantor,
            AccountId = _account.Id,
            EntityKind = entity,
            EntityId = entityId,
            Action = action
        }, token);

        if (!isOk)
            throw ForbidBy(entity, action);
    }

    /// <summary>
    /// Takes the organization from the kind's definition by record id instead of from the caller.
    /// </summary>
    public async Task Ensure(EntityKind entity, long? entityId, EntityAction action,
        CancellationToken token)
    {
        // A kind whose definition cannot map a record id to an organization is forbidden without
        // any check.
        var def = Definition(entity);
        if (def.GetOrganizationById == null)
            throw ForbidBy(entity, action);

        var organizationId = await def.GetOrganizationById(entityId, _repository.Value.Db(), token);
        var grantor = await _memberships.Value
            .MembershipId<Organization>(organizationId, token);

        var isOk = await Has(new MembershipContext
        {
            GrantorId = grantor,
            AccountId = _account.Id,
            EntityKind = entity,
            EntityId = entityId,
            Action = action
        }, token);

        if (!isOk)
            throw ForbidBy(entity, action);
    }

    /// <summary>
    /// The same check for any account. The result is always Ok when the method returns, because a
    /// denial throws instead.
    /// </summary>
    public async Task<IActionResult> Ensure(long accountId, long? organizationId,
        EntityKind entity,
        long? entityId, EntityAction action, CancellationToken token)
    {
        var grantor = await _memberships.Value.MembershipId<Organization>(organizationId, token);

        var isOk = await Has(new MembershipContext
        {
            GrantorId = grantor,
            AccountId = accountId,
            EntityKind = entity,
            EntityId = entityId,
            Action = action
        }, token);
        if (!isOk)
            throw ForbidBy(entity, action);

        return Ok;
    }

    /// <summary>
    /// A denial throws with the record's kind, not a Forbidden result.
    /// </summary>
    public async Task<IActionResult> Ensure(IRootEntity entity, EntityAction entityAction,
        CancellationToken token)
    {
        var isOk = await Has(entity, entityAction, token);
        if (!isOk)
            throw ForbidBy(entity.Kind(), entityAction);

        return Ok;
    }

    /// <summary>
    /// The filter must carry an action; a missing one throws ArgumentNullException before any check
    /// is made.
    /// </summary>
    public async Task<IActionResult> Ensure<TSearchFilter>(TSearchFilter queryFilter, CancellationToken token)
        where TSearchFilter : SearchFilter
    {
        var org = await _memberships.Value.MembershipId<Organization>(queryFilter.OrganizationId, token);

        var isOk = await Has(new MembershipContext
        {
            AccountId = _account.Id,
            GrantorId = org,
            EntityKind = (EntityKind)queryFilter.Entity,
            EntityId = queryFilter.EntityId,
            Action = queryFilter.Action ??
                     throw new ArgumentNullException(nameof(queryFilter.Action))
        }, token);

        // A filter without a kind is reported under the "Default" kind.
        if (!isOk)
            throw ForbidBy((EntityKind)(queryFilter.Entity ?? "Default"), queryFilter.Action);

        return Ok;
    }


    /// <summary>
    /// The Ensure&lt;T&gt; and EnsureCan wrappers only fix the account to the one in _account and
    /// the kind to T or the given kind.
    /// </summary>
    public Task Ensure<T>(long? organizationId, long? entityId, EntityAction entityAction, CancellationToken token)
    {
        return Ensure(_account.Id, organizationId, typeof(T).Kind(), entityId, entityAction, token);
    }

    public Task EnsureCanWrite(long? organizationId, EntityKind entity, long? entityId, CancellationToken token)
    {
        return Ensure(_account.Id, organizationId, entity, entityId, EntityAction.Everything, token);
    }

    public Task EnsureCanWrite(IRootEntity entity, CancellationToken token)
    {
        return Ensure(entity, EntityAction.Everything, token);
    }

    public Task EnsureCanRead(long? organizationId, EntityKind entity, long? entityId, CancellationToken token)
    {
        return Ensure(_account.Id, organizationId, entity, entityId, EntityAction.Read, token);
    }

    public Task EnsureCanRead(IRootEntity entity, CancellationToken token)
    {
        return Ensure(entity, EntityAction.Read, token);
    }

    public Task EnsureCanWrite<T>(long? organizationId, long? entityId, CancellationToken token)
    {
        return Ensure(_account.Id, organizationId, typeof(T).Kind(), entityId, EntityAction.Everything, token);
    }


    public Task EnsureCanRead<T>(long? organizationId, long? entityId, CancellationToken token)
    {
        return Ensure(_account.Id, organizationId, typeof(T).Kind(), entityId, EntityAction.Read, token);
    }

    public Task EnsureCanRead<T>(long? entityId, CancellationToken token)
    {
        return Ensure(_account.Id, null, typeof(T).Kind(), entityId, EntityAction.Read, token);
    }

    /// <summary>
    /// The query every grant and list starts from: one grantor's rows, narrowed by kind, action and
    /// record when those are given. The grantor is required.
    /// </summary>
    public IQueryable<Permission> Permissions(long? grantorId, long? granteeId = null,
        EntityKind? entity = null, EntityAction? action = null, long? entityId = null)
    {
        _ = grantorId ?? throw new ArgumentNullException(nameof(grantorId));

        // A Read filter also matches Everything rows. The grantee matches when it is the row's own
        // group, a sub-group of it, or a sub-group of such a sub-group; deeper nesting is not
        // matched.
        return _repository.Value.Db().Set<Permission>()
            .Where(e => e.GrantorId == grantorId &&
                        (entity == null || e.Entity == entity) &&
                        (action == null || e.Action == action ||
                         action == EntityAction.Read && e.Action == EntityAction.Everything) &&
                        (entityId == null || e.EntityId == entityId) &&
                        (granteeId == null || e.MembershipId == granteeId ||
                         e.Membership.SubGroups.Any(m => m.Id == granteeId ||
                                                         m.SubGroups.Any(a => a.Id == granteeId)))
            );
    }

    /// <summary>
    /// Rights the account holds from the organization, listed only while IAccountService reports
    /// the account active there; otherwise nothing is yielded. No action filter is applied, so
    /// every action is listed.
    /// </summary>
    public async IAsyncEnumerable<Permission> AccountPermissions(long accountId, long? organizationId,
        EntityKind? entity = null, long? entityId = null, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token = default)
    {
        // Active is called through the factory on each call, not through a stored field.
        if (!(await _factory.New<IAccountService>()
                .Active(accountId, organizationId, token)).IsOk())
            yield break;

        var organizationMembershipId = await _memberships.Value.MembershipId<Organization>(organizationId, token);
        var accountMembershipId = await _memberships.Value.MembershipId<Account>(accountId, token);

        var permissions = await Permissions(organizationMembershipId, accountMembershipId, entity: entity,
                entityId: entityId)
            .ToListAsync(cancellationToken: token);

        // Rows are fully loaded before the first yield and handed out as new Permission objects
        // holding only the five key fields.
        foreach (var permission in permissions)
        {
            yield return new Permission
            {
                GrantorId = permission.GrantorId,
                MembershipId = permission.MembershipId,
                Entity = permission.Entity,
                EntityId = permission.EntityId,
                Action = permission.Action
            };
        }
    }

    /// <summary>
    /// Same listing, but the grantee is given as a membership id, not an account, and no activity
    /// check is made.
    /// </summary>
    public async IAsyncEnumerable<Permission> OrganizationPermissions(long? organizationId, long? granteeId,
        EntityKind? entity = null, long? entityId = null, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token = default)
    {
        var grantor = await _memberships.Value.MembershipId<Organization>(organizationId, token);

        var permissions = await Permissions(grantor, granteeId, entity: entity, entityId: entityId)
            .ToListAsync(cancellationToken: token);

        foreach (var permission in permissions)
        {
            yield return new Permission
            {
                GrantorId = permission.GrantorId,
                MembershipId = permission.MembershipId,
                Entity = permission.Entity,
                EntityId = permission.EntityId,
                Action = permission.Action
            };
        }
    }

    /// <summary>
    /// Every grantee's rows for one kind, or one record, granted by the organization. Both
    /// organizationId and entity are required.
    /// </summary>
    public async IAsyncEnumerable<Permission> Permissions(long? organizationId, EntityKind entity,
        EntityAction? entityAction = null, long? entityId = null, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token = default)
    {
        _ = organizationId ?? throw new ArgumentNullException(nameof(organizationId));
        _ = entity ?? throw new ArgumentNullException(nameof(entity));

        var membership = await _memberships.Value.MembershipId<Organization>(organizationId, token);

        var permissions = await Permissions(membership, granteeId: null, entity: entity, entityId: entityId)
            .ToListAsync(cancellationToken: token);

        foreach (var permission in permissions)
        {
            yield return new Permission
            {
                GrantorId = permission.GrantorId,
                MembershipId = permission.MembershipId,
                Entity = permission.Entity,
                EntityId = permission.EntityId,
                Action = permission.Action
            };
        }
    }

    /// <summary>
    /// All rows the organization grants, of every kind, action and grantee.
    /// </summary>
    public async IAsyncEnumerable<Permission> Permissions(long organizationId, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token)
    {
        var membership = await _memberships.Value.MembershipId<Organization>(organizationId, token);

        var permissions = await Permissions(membership)
            .ToListAsync(cancellationToken: token);

        foreach (var permission in permissions)
        {
            yield return new Permission
            {
                GrantorId = permission.GrantorId,
                MembershipId = permission.MembershipId,
                Entity = permission.Entity,
                EntityId = permission.EntityId,
                Action = permission.Action
            };
        }
    }

    /// <summary>
    /// Rows granted to the filter's membership, directly or as a sub-group, narrowed by the filter's kind,
    /// record and action when given.
    /// </summary>
    public Task<List<Permission>> Permissions(SearchFilter queryFilter, CancellationToken token)
    {
        long? membershipId = queryFilter.MembershipId, entityId = queryFilter.EntityId;
        var entity = queryFilter.Entity is null ? null : (EntityKind)queryFilter.Entity;
        var action = queryFilter.Action;

        // Unlike the grantor query above, this has no grantor filter, matches the action exactly,
        // so Read does not take in Everything, and follows only one level of sub-groups.
        return _repository.Value.Db().Set<Permission>()
            .Where(e => (entity == null || e.Entity == entity) && (action == null || e.Action == action) &&
                        (entityId == null || e.EntityId == entityId) &&
                        (e.MembershipId == membershipId || e.Membership.SubGroups.Any(m => m.Id == membershipId)))
            .ToListAsync(token);
    }

    /// <summary>
    /// The permission catalog of one app: each entity the app lists is turned into a Permission
    /// through For. Null results are dropped, and each kind is kept once. First throws when no app
    /// has that kind.
    /// </summary>
    public IEnumerable<Permission> Permissions(EntityKind space)
    {
        return Apps().First(e => e.Entity == space).Entities
            .Select(e => new Permission().For(e))
            .Where(e => e != null)
            .DistinctBy(e => e.Entity);
    }

    /// <summary>
    /// Concatenates every app's catalog; a kind listed by two apps appears twice.
    /// </summary>
    public IEnumerable<Permission> Permissions()
    {
        return Apps().SelectMany(e => Permissions(e.Entity));
    }

    /// <summary>
    /// Accounts holding the action on a kind in an organization or any organization below it. A
    /// Read request also counts Everything holders. Each id is yielded once per call.
    /// </summary>
    public async IAsyncEnumerable<long> Accounts(long? organizationId, EntityKind entityKind,
        EntityAction entityAction, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token)
    {
        var visited = new HashSet<long>();
        var organizationMembershipId = await _memberships.Value.MembershipId<Organization>(organizationId, token);

        // Only the rows' group ids are needed; Distinct keeps a group shared by several rows from
        // being walked twice.
        var memberships = await _repository.Value.Of<Permission>(true)
            .Where(e => e.GrantorId == organizationMembershipId &&
                        e.Entity == entityKind &&
                        (e.Action == entityAction ||
                         entityAction == EntityAction.Read && e.Action == EntityAction.Everything))
            .Select(e => e.MembershipId)
            .Distinct()
            .ToListAsync(cancellationToken: token);

        // Members is called with true for each group; visited drops an id already yielded, so an
        // account in two groups appears once.
        foreach (var membershipId in memberships)
            await foreach (var id in _memberships.Value.Members(membershipId, true, token))
                if (visited.Add(id))
                    yield return id;

        // Child organizations are found by ParentId and walked recursively with the same kind and
        // action. Each nested call keeps its own visited set, and this one filters their ids
        // again.
        var children = await _repository.Value.Of<Organization>(true)
            .Where(e => e.ParentId == organizationId)
            .Select(e => e.Id)
            .ToListAsync(cancellationToken: token);

        foreach (var childId in children)
            await foreach (var id in Accounts(childId, entityKind, entityAction, token))
                if (visited.Add(id))
                    yield return id;
    }

    /// <summary>
    /// The app modules exposed by the module list, which both catalog methods read.
    /// </summary>
    public IEnumerable<AppModule> Apps() => _moduleList.Apps;

    /// <summary>
    /// The organization the account works in: the requested one when a module offers the account a space there,
    /// else the first offered. Its modules are those spaces, its children the account's other organizations; null
    /// when the account works in none.
    /// </summary>
    public async Task<OrganizationSpace> Workspace(long? accountId, long? organizationId, CancellationToken token)
    {
        var db = _repository.Value.Db();
        List<SpaceDefinition> spaces = [];
        // Every AppModule in the list adds the spaces it offers the account; a module may offer
        // spaces in several organizations.
        foreach (var module in _moduleList.OfType<AppModule>())
            spaces.AddRange(await module.Organizations(organizationId, accountId, db, token));

        // Example: spaces in organizations 7 and 9 with 9 requested give 9; with 4 requested, the
        // first space decides.
        var current = spaces.FirstOrDefault(e => e.OrganizationId == organizationId) ?? spaces.FirstOrDefault();
        if (current is null)
            return null!;

        var organization = await _repository.Value.Of<Organization>(true)
            .Where(e => e.Id == current.OrganizationId)
            .Select(e => new { e.Id, e.Name, e.Description, e.ParentId, e.LogoId, e.AccountBookId })
            .FirstAsync(token);
        // StaffId stays null when the account has no staff row in the chosen organization.
        var staffId = await _repository.Value.Of<Staff>(true)
            .Where(e => e.OrganizationId == organization.Id && e.AccountId == accountId)
            .Select(e => (long?)e.Id)
            .FirstOrDefaultAsync(token);

        // Children are named from the first space found in each other organization, not from that
        // organization's row. AccountPermissions lists nothing for an inactive account, and a null
        // account is looked up as 0.
        return new OrganizationSpace
        {
            Id = organization.Id, Name = organization.Name, Description = organization.Description,
            ParentId = organization.ParentId, LogoId = organization.LogoId, AccountBookId = organization.AccountBookId,
            StaffId = staffId,
            // The account's rights in the organization: the client shows what they allow (App.Has).
            Permissions = [.. (await AccountPermissions(accountId ?? 0, organization.Id, token: token).ToListAsync(token))
                .Select(e => new PermissionModel { OrganizationId = organization.Id, Entity = e.Entity, EntityId = e.EntityId, Action = e.Action })],
            Modules = [.. spaces.Where(e => e.OrganizationId == organization.Id).Select(e => new ModuleSpace
                { Name = e.Name, Description = e.Description, EntityName = e.Entity, Entity = SpaceOf(e.Entity), EntityId = e.EntityId })],
            Children = [.. spaces.Where(e => e.OrganizationId != organization.Id).DistinctBy(e => e.OrganizationId)
                .Select(e => new OrganizationSpace { Id = e.OrganizationId, Name = e.Name, Description = e.Description })]
        };
    }

    /// <summary>
    /// The workspace a space opens in the client, by the kind of the record it stands for (EntityName keeps that kind
    /// and EntityId its id): a school opens the admin space, a staff member the staff space, a student the student
    /// space, any other the home space.
    /// </summary>
    private static EntityKind SpaceOf(EntityKind kind) => (string)kind switch
    {
        "School" => UxSpace.AdminUx,
        EntityKind.Staff => UxSpace.StaffUx,
        "Student" => UxSpace.StudentUx,
        _ => UxSpace.HomeUx
    };

    /// <summary>
    /// The workspace of the account in _account.
    /// </summary>
    public Task<OrganizationSpace> Workspace(long? organizationId, CancellationToken token)
    {
        return Workspace(_account.Id, organizationId, token);
    }

    /// <summary>
    /// Requires write on both Organization and Permission before revoking. Each permission is
    /// regranted as Self to each of its grantees, which only removes. Results of those grants are not checked, so one
    /// failing grant does not stop the reset.
    /// </summary>
    public async Task<IActionResult> Reset(long organizationId, CancellationToken token)
    {
        try
        {
            // Both checks throw on denial, and the catch returns that exception as an error before
            // anything is revoked.
            await EnsureCanWrite<Organization>(organizationId, default, token);
            await EnsureCanWrite<Permission>(organizationId, default, token);

            var resetGrantorMembershipId = await _memberships.Value.MembershipId<Organization>(organizationId, token);
            // This is the unfiltered grantor query, so rows of every kind, record and action
            // granted by the organization are reset.
            var allPermissions = await Permissions(resetGrantorMembershipId)
                .ToListAsync(cancellationToken: token);
            // Grantees are the memberships listed directly as members of the row's group. Each is
            // granted Self on the row's kind and record, which removes its rows there without
            // adding new ones.
            foreach (var permission in allPermissions)
            foreach (var granteeId in await _repository.Value.Db().Set<Membership>()
                         .Where(e => e.MemberOf.Any(g => g.Id == permission.MembershipId)).Select(e => e.Id).ToListAsync(token))
            {
                // Each grantee (a sub-group of the permission's membership) has the grant removed.
                await Grant(new MembershipContext
                {
                    MembershipId = granteeId,
                    GrantorId = resetGrantorMembershipId,
                    EntityKind = permission.Entity,
                    EntityId = permission.EntityId,
                    Action = EntityAction.Self
                }, token);
            }

            return Ok;
        }
        catch (Exception e)
        {
            // Any exception, a denial included, is returned as an error result.
            return new Error(e);
        }
    }

    #endregion
}
