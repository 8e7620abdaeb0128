/*
 * Manages Membership records as a graph of groups, where each membership can hold sub-groups
 * (including the memberships that belong to single accounts), and answers whether an account is
 * granted an action on an entity. Creation maps a form to a Membership and then links the
 * requested groups and the memberships of the given staff accounts; the add and remove methods
 * edit the SubGroups relation through tracked repositories. Authorization checks normalize the
 * context's entity kind, turn the account into its membership and resolve the granting
 * organization. They then match Permission rows and walk the sub-group graph with visited sets and
 * a depth cap. Membership-id and organization lookups go through the shared cache, and a missing
 * account or organization membership is created on demand and written back to its owner. Every
 * method works from one lazily created Membership repository.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Security.Definition;
using galneTra.Platform.Telemetry;
using galneTra.Platform.ViewModels.Security.Memberships.Forms;
using galneTra.Security.Standard;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;

namespace galneTra.Security.Authorization.Memberships;

public class MembershipService(Factory factory) : BaseAPI(factory), IMembershipService
{
    /// <summary>
    /// Step limit for the upward walks in GetOrganization, OrganizationAncestors and
    /// AccountMemberships, and checked on entry by the grantor search in HasCore.
    /// </summary>
    private const int _maxDepth = 50;

    /// <summary>
    /// Built from the factory on first use. Most methods derive their own repository from it with
    /// Of&lt;T&gt;(...). The ones declared with await using are disposed when their call ends,
    /// while this root instance is kept for the life of the service.
    /// </summary>
    private readonly Lazy<IRepository<Membership>> _repository = new(factory.New<IRepository<Membership>>);

    #region Get

    /// <summary>
    /// The form is validated before anything is written, the row is added, and its groups and
    /// accounts are linked only after it has an Id. Any exception is logged and rethrown unchanged.
    /// </summary>
    public async Task<Membership> Create(MembershipCreateForm form, CancellationToken token)
    {
        try
        {
            // A membership bound to one concrete record with a real action drops any accounts it
            // was given, so no accounts get linked to it below.
            if (form.EntityId.NotEmpty() && (form.Entity is not null) && form.Entity != "Default")
                if (form.Action is > EntityAction.None)
                    form.Accounts = [];

            // Any Entity other than "Default" needs an action; a null or None action throws here,
            // before the row is inserted.
            if ((form.Entity is not null) && form.Entity != "Default" && form.Action is null or EntityAction.None)
                throw new ArgumentNullException(nameof(form.Action), "Action is required when Entity is not Default");

            // Caps of 100 apply separately to accounts and groups. A null list counts as zero.
            if ((form.Accounts?.Count ?? 0) > 100)
                throw new Error(Lang.Maximum_number_of_accounts_is_100_);

            if ((form.Groups?.Count ?? 0) > 100)
                throw new Error(Lang.Maximum_number_of_groups_is_100_);

            // The group ids are copied out and Groups is cleared before mapping, so the mapped
            // entity carries no groups. They are linked by id once the new row exists.
            long[] subMembershipsId = (from e in form.Groups ?? [] select (long)e).ToArray();
            form.Groups = null;

            Membership membership = _mapper.Map<Membership>(form);

            await using IRepository<Membership> repository = _repository.Value.Of<Membership>(false);

            await repository.AddAsync(membership, token).Throw();

            // An add that returns without an Id is treated as a failed creation, and nothing gets
            // linked.
            if (membership is null || membership.Id.IsEmpty())
                throw new Error(Lang.Failed_to_create_membership);

            // Groups that do not exist are skipped by AddSubGroups, and groups that are already
            // children are not added twice.
            await AddSubGroups(membership.Id, subMembershipsId, token).Throw();

            // Only accounts that have a Staff row get linked. For example, accounts [1, 2, 3] with
            // Staff rows for 1 and 3 give staffIds [1, 3], and Distinct folds duplicates.
            long[] accountIds = (from e in form.Accounts ?? [] select (long)e).ToArray();
            long[] staffIds = await _repository.Value.Of<Staff>()
                .Where(e => accountIds.Contains(e.AccountId))
                .Select(e => e.AccountId).Distinct().ToArrayAsync(token);

            // Each account is linked through its own membership, which Add creates when the
            // account has none yet.
            _ = await Add(membership.Id, staffIds, token).Throw();

            return membership;
        }
        catch (Exception e)
        {
            _logger.LogError(e, e.Message);
            // The bare throw keeps the original stack trace for callers.
            throw;
        }
    }

    public async Task<Membership?> Get(long? membershipId, CancellationToken token)
    {
        // Returns null when no row has that id.
        return await _repository.Value.FirstOrDefaultAsync(membershipId, token);
    }

    /// <summary>
    /// Does not look the membership up. It copies its entity id, entity and action into a new form
    /// and passes it to Create, so every call inserts a new row with those three values.
    /// </summary>
    public Task<Membership> Get(Membership membership, CancellationToken token)
    {
        ArgumentNullException.ThrowIfNull(membership, nameof(membership));

        return Create(new MembershipCreateForm
        {
            EntityId = membership.EntityId,
            Entity = membership.Entity,
            Action = membership.Action
        }, token);
    }

    /// <summary>
    /// Maps the filter onto a create form and inserts a new membership from it, following the same
    /// rules as Create.
    /// </summary>
    public Task<Membership> Get<TSearchFilter>(TSearchFilter queryFilter, CancellationToken token)
        where TSearchFilter : SearchFilter
    {
        return Create(_mapper.Map<MembershipCreateForm>(queryFilter), token);
    }

    #endregion

    #region isMember

    /// <summary>
    /// Answers are cached for one minute under the context itself, so a grant or revoke can
    /// take up to a minute to show. Size = 1 is needed when the cache has a size limit. Only
    /// equal contexts share one entry.
    /// </summary>
    public async Task<bool> Has(MembershipContext context, CancellationToken token)
    {
        // Prefixing the method name keeps these entries apart from any other cache entries keyed
        // by the same context object.
        object cacheKey = (nameof(Has), context);

        // A cached false is returned just as a cached true is, so a denial is also served from the
        // cache until it expires.
        if (_cache.TryGetValue(cacheKey, out bool hasMembership))
            return hasMembership;

        // HasCore turns errors into false, so a check that fails is cached as a denial for the
        // full minute.
        bool hasMembershipResult = await HasCore(context, token);

        _ = _cache.Set(cacheKey, hasMembershipResult,
            new MemoryCacheEntryOptions
            {
                AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(1),
                Size = 1
            });

        return hasMembershipResult;
    }

    private async Task<bool> HasCore(MembershipContext context, CancellationToken token)
    {
        try
        {
            // With neither a membership nor an account there is no subject to check, so the answer
            // is false without a query.
            if (context.MembershipId is null && context.AccountId is null)
                return false;

            // Works on a copy, so the caller's context, which is also the cache key in Has, is
            // never changed by the reassignments below.
            MembershipContext membershipContext = context with { };
            EntityDefinition? definition = membershipContext.EntityKind.Define();
            ArgumentNullException.ThrowIfNull(definition, nameof(definition));

            // When the requested kind is governed by another kind, the target is swapped for its
            // parent of that kind. The parent comes from the loaded entity if its definition can
            // read it, otherwise from the id. When neither lookup applies, EntityId becomes null.
            // Entity is cleared, so the parent fallback at the end does not run after a swap.
            if (membershipContext.EntityKind != definition.Kind)
            {
                DbContext dbContext = _repository.Value.Db();
                EntityDefinition entityDefinition = EntityKind.Get(membershipContext.EntityKind);

                long? entityId = null;
                if (membershipContext.Entity is not null && entityDefinition.GetParent is not null)
                    entityId = await entityDefinition.GetParent(membershipContext.Entity, dbContext, token);
                else if (membershipContext.EntityId.NotEmpty() && entityDefinition.GetParentById is not null)
                    entityId = await entityDefinition.GetParentById(membershipContext.EntityId, dbContext, token);

                membershipContext = membershipContext with
                {
                    EntityKind = definition.Kind,
                    EntityId = entityId,
                    Entity = null
                };
            }

            // From here the subject is a membership id. The account lookup may create and store a
            // membership for an account that has none.
            if (membershipContext.AccountId is not null)
            {
                membershipContext = membershipContext with
                {
                    MembershipId = await MembershipId<Account>(membershipContext.AccountId, token), AccountId = null
                };
            }

            // With no grantor given, the organization that owns the target record grants. It is
            // resolved from the loaded entity when there is one and its kind has that lookup, otherwise from the id.
            if (membershipContext.GrantorId is null)
            {
                if (membershipContext.EntityId is not null)
                {
                    membershipContext = membershipContext with
                    {
                        GrantorId = membershipContext.Entity is not null && definition.GetOrganization is not null
                            ? await MembershipId<Organization>(
                                await definition.GetOrganization(membershipContext.Entity, _repository.Value.Db(), token),
                                token)
                            : await definition.GetOrganizationMembershipId(membershipContext.EntityId,
                                _repository.Value.Db(), token)
                    };
                }
            }

            // No grantor could be resolved, for example when EntityId is null. The check then
            // falls back to the membership of an organization without a parent and logs this as an
            // error.
            if (membershipContext.GrantorId is null)
            {
                _logger.Error(new Exception(
                    $"GrantorId is null for context: {membershipContext.EntityKind} {membershipContext.EntityId}"),
                    "GrantorId is null for context");

                membershipContext = membershipContext with
                {
                    GrantorId = await _repository.Value.Of<Organization>()
                        .Where(e => e.ParentId == null)
                        .Select(e => e.MembershipId).FirstOrDefaultAsync(token)
                };
            }

            // Collects the memberships that hold a matching permission from this grantor, in the
            // ranked order of Groups(context). It returns true as soon as the subject equals one
            // of them or is nested anywhere beneath one, checked through IsSubGroup. The visited
            // set returns false for a grantor that was already tried.
            async Task<bool> HasGrantor(MembershipContext membershipContext, int depth,
                HashSet<long> visitedGrantors)
            {
                if (depth >= _maxDepth || membershipContext.GrantorId is null)
                    return false;

                long grantor = membershipContext.GrantorId.Value;
                if (!visitedGrantors.Add(grantor))
                    return false;

                long[] memberships = await Groups(membershipContext).ToArrayAsync(token);
                foreach (long membershipId in memberships)
                {
                    bool isSubGroup =
                        await IsSubGroup(membershipId, membershipContext.MembershipId, token);
                    if (isSubGroup)
                        return true;
                }

                return false;
            }

            // Starts with depth 0 and an empty visited set. The kind is set to the normalized kind
            // so the permission query matches the definition's kind.
            bool hasAccess = await HasGrantor(membershipContext with
            {
                EntityKind = definition.Kind
            }, 0, []);

            if (hasAccess)
                return true;

            // When the loaded entity has a parent, the check is repeated for the parent through
            // Has, keeping the same subject and grantor. Each level is cached on its own, and the
            // chain ends at a record with no ParentId.
            if (membershipContext.Entity is IHaveChildren { ParentId: not null } entity)
                return await Has(membershipContext with
                {
                    EntityId = entity.ParentId, Entity = null
                }, token);

            return false;
        }
        catch (Exception e) when (e.IsTransitional())
        {
            _logger.LogWarning(e, "Transitional error during authorization check");
            return false;
        }
        catch (Exception e)
        {
            _logger.Error(e);
        }

        return false;
    }

    /// <summary>
    /// Convenience form of Has in which the organization membership id becomes the grantor.
    /// </summary>
    public Task<bool> IsMember(long? accountId, long? organizationMembershipId, EntityKind entityKind, long? entityId,
        EntityAction? action, CancellationToken token)
    {
        return Has(new MembershipContext
        {
            AccountId = accountId,
            GrantorId = organizationMembershipId,
            EntityKind = entityKind,
            EntityId = entityId,
            Action = action
        }, token);
    }

    /// <summary>
    /// Walks the membership and all its nested sub-groups depth-first and returns true when the
    /// account's own membership is among them. Each visited group that is itself a permission on a
    /// specific, non-Default entity is also checked as a grant. That check passes the group's id as
    /// the grantor along with its entity, entity id and action. Errors give false.
    /// </summary>
    public async Task<bool> IsMember(long? accountId, long? membershipId, CancellationToken token)
    {
        try
        {
            // Empty ids return false before any query runs.
            if (accountId.IsEmpty() || membershipId.IsEmpty())
                return false;

            // This lookup can create a membership for the account if it has none.
            long? accountMembershipId = await MembershipId<Account>(accountId, token);

            if (accountMembershipId is null)
                return false;

            IAsyncEnumerable<long> groups = Groups(membershipId, token);

            // The enumerator is driven by hand, so returning early disposes it and stops the
            // recursive walk before the remaining groups are queried.
            await using IAsyncEnumerator<long> enumerator = groups.GetAsyncEnumerator();
            while (await enumerator.MoveNextAsync())
            {
                long subId = enumerator.Current;

                if (subId == accountMembershipId.Value)
                    return true;

                // One query per visited group reads the permission fields it carries.
                var permission = await _repository.Value
                    .Where(e => e.Id == subId)
                    .Select(e => new
                    {
                        e.Entity,
                        e.EntityId,
                        e.Action
                    }).FirstOrDefaultAsync(token);

                // Groups with no entity, no entity id or the "Default" entity are matched only by
                // direct containment above.
                if (permission is { EntityId: not null, Entity: not null } &&
                    permission.Entity != "Default")
                {
                    bool hasAccess = await IsMember(accountId, subId, permission.Entity,
                        permission.EntityId, permission.Action, token);

                    if (hasAccess)
                        return true;
                }
            }
        }
        catch (Exception e) when (e.IsTransitional())
        {
            _logger.LogWarning(e, "Transitional error during IsMember check");
        }
        catch (Exception e)
        {
            _logger.Error(e);
        }

        return false;
    }

    public Task<bool> IsMember(long? membershipId, CancellationToken token)
    {
        // Checks the account of the current request.
        return IsMember(_account.Id, membershipId, token);
    }

    /// <summary>
    /// Calls Create, so checking membership by form inserts a temporary Membership row on every call,
    /// deleted again after the check, and may write to the database.
    /// </summary>
    public async Task<bool> IsMember(MembershipCreateForm form, CancellationToken token)
    {
        // Creation sits outside the try, so a failed create throws without calling Delete.
        Membership membership = await Create(form, token);
        try
        {
            return await IsMember(_account.Id, membership.Id, token);
        }
        finally
        {
            // Runs even when the check throws. The delete result is discarded.
            _ = await Delete(membership.Id, token);
        }
    }

    /// <summary>
    /// True when subMembershipId equals membershipId or can be reached by following SubGroups
    /// downward. For example, with A→B→C, IsSubGroup(A, C) loads [B], does not find C, recurses
    /// into B, loads [C] and returns true.
    /// </summary>
    public Task<bool> IsSubGroup(long? membershipId, long? subMembershipId, CancellationToken token)
    {
        return IsSubGroup(membershipId, subMembershipId, [], token);
    }

    private async Task<bool> IsSubGroup(long? membershipId, long? subMembershipId, HashSet<long> visited,
        CancellationToken token)
    {
        if (membershipId.IsEmpty())
            return false;

        if (subMembershipId.IsEmpty())
            return false;

        // A membership counts as its own sub-group. AddSubGroup relies on this together with its
        // own equality check.
        if (membershipId == subMembershipId)
            return true;

        // Each node is expanded at most once per top-level call. This ends cycles, and a node
        // reached again by another path cannot change the answer.
        if (!visited.Add(membershipId.GetValueOrDefault()))
            return false;

        long[] subMembershipIds = await _repository.Value
            .Where(e => e.Id == membershipId)
            .SelectMany(e => e.SubGroups)
            .Select(v => v.Id)
            .ToArrayAsync(token);

        // Checking the direct children first answers one level sooner, before recursing into any
        // child.
        if (subMembershipIds.Contains(subMembershipId!.Value))
            return true;

        foreach (long id in subMembershipIds)
        {
            bool sub = await IsSubGroup(id, subMembershipId, visited, token);
            if (sub)
                return true;
        }

        return false;
    }

    #endregion

    #region EnsureIsMember

    /// <summary>
    /// Runs the check through the temporary-membership IsMember. A denial throws a forbid built
    /// from the form's entity and action; otherwise Ok is returned.
    /// </summary>
    public async Task<IActionResult> EnsureIsMember(MembershipCreateForm membership, CancellationToken token)
    {
        var isMember = await IsMember(membership, token);

        if (!isMember) throw ForbidBy(membership.Entity, membership.Action);

        return Ok;
    }

    public async Task<IActionResult> EnsureIsMember(long? membershipId, CancellationToken token)
    {
        var isMember = await IsMember(membershipId, token);

        // A denial here is reported as a Read on the "Default" entity.
        if (!isMember) throw ForbidBy("Default", EntityAction.Read);

        return Ok;
    }

    #endregion

    #region Add

    /// <summary>
    /// Creates a new membership from the form and appends it as a direct child of the existing one.
    /// Both are saved through the root repository.
    /// </summary>
    public async Task<IActionResult> Add(long? membershipId, MembershipCreateForm form, CancellationToken token)
    {
        IRepository<Membership> repository = _repository.Value;

        Membership membership = await repository.FirstAsync(membershipId, token);

        Membership sub = await Create(form, token);

        membership.SubGroups.Add(sub);

        return await repository.SaveAsync(token);
    }

    /// <summary>
    /// Returns Ok without writing when an id is missing, the ids are equal, the child is already
    /// reachable (even through intermediate groups), or the link would close a cycle. Otherwise it
    /// inserts the join row directly.
    /// </summary>
    public async Task<IActionResult> AddSubGroup(long? membershipId, long? subMembershipId, CancellationToken token)
    {
        if (!membershipId.HasValue || !subMembershipId.HasValue)
            return Ok;

        if (membershipId == subMembershipId)
            return Ok;

        try
        {
            // Indirect nesting counts as well. For example, with A→B→C, AddSubGroup(A, C) adds
            // nothing.
            if (await IsSubGroup(membershipId, subMembershipId, token))
                return Ok;

            // Check for circular reference: would subMembershipId create a cycle back to membershipId?
            if (await IsSubGroup(subMembershipId, membershipId, token))
            {
                _logger.LogWarning("Circular sub-group detected: membership {MembershipId} is already a descendant of {SubMembershipId}",
                    membershipId, subMembershipId);
                return Ok;
            }

            IRepository<Membership> repository = _repository.Value;
            DbContext context = repository.Db();

            long id = membershipId.Value;
            long subId = subMembershipId.Value;
            // The ids go in as the @p0 and @p1 parameters; only this fixed table name is written
            // into the SQL text. The NOT EXISTS guard skips the insert when the pair is already
            // stored.
            string tableName = "MembershipSubGroups";

            _ = await context.Database.ExecuteSqlRawAsync($@"INSERT INTO {tableName} 
    (MembershipId, SubId) 
       SELECT @p0, @p1 
WHERE NOT EXISTS (
    SELECT 1 FROM {tableName}   
    WHERE MembershipId = @p0     
    AND SubId = @p1)", [id, subId], token);

            return Ok;
        }
        catch (Exception e) when (e.IsTransitional())
        {
            _logger.LogWarning(e, "Transitional error during AddSubGroup({MembershipId}, {SubMembershipId})",
                membershipId, subMembershipId);
            // A transitional error comes back as an error result without a retry.
            return Error(e);
        }
        catch (Exception e)
        {
            // Duplicate key or other error: verify edge was actually created
            if (await IsSubGroup(membershipId, subMembershipId, token))
                return Ok;

            // Reached only when the link still cannot be found after the failure.
            _logger.LogError(e, "Failed to add sub-group {SubMembershipId} to membership {MembershipId}",
                subMembershipId, membershipId);
            return Error(e);
        }
    }

    /// <summary>
    /// Adds every requested group that exists and is not already a direct child, all in one save.
    /// Ids with no matching row are skipped.
    /// </summary>
    public async Task<IActionResult> AddSubGroups(long? membershipId, long[] subMembershipsId, CancellationToken token)
    {
        if (!membershipId.HasValue || subMembershipsId == null || subMembershipsId.Length == 0)
            return Ok;

        // The entities must be tracked so the collection changes below are written by SaveAsync.
        await using IRepository<Membership> repository = _repository.Value.Of<Membership>(false).WithTracking();

        Membership membership = await repository.WithTracking()
            .Include(e => e.SubGroups)
            .FirstAsync(membershipId, token);

        List<Membership> groups = await repository.WithTracking()
            .Include(e => e.SubGroups)
            .Where(e => subMembershipsId.Contains(e.Id)).ToListAsync(token);

        // Only direct children are compared, by id.
        foreach (Membership subGroup in groups.Where(e => membership.SubGroups.All(m => m.Id != e.Id)))
            membership.SubGroups.Add(subGroup);

        return await repository.SaveAsync(token);
    }

    /// <summary>
    /// Removes only the direct link; links through other groups are left in place. If the group is
    /// not a direct child, Remove changes nothing and the save has no edit to write.
    /// </summary>
    public async Task<IActionResult> RemoveSubGroup(long? membershipId, long? subMembershipId, CancellationToken token)
    {
        if (!membershipId.HasValue || !subMembershipId.HasValue)
            return Ok;

        await using IRepository<Membership> repository = _repository.Value.Of<Membership>(false)
            .WithTracking();

        Membership membership = await repository.WithTracking()
            .Include(e => e.SubGroups)
            .FirstAsync(membershipId, token);

        Membership subGroup = await repository.WithTracking()
            .FirstAsync(subMembershipId, token);

        membership.SubGroups.Remove(subGroup);

        return await repository.SaveAsync(token);
    }

    /// <summary>
    /// Unlinks the listed groups in both directions: each is removed from this membership's
    /// children, and this membership is removed from each group's children.
    /// </summary>
    public async Task<IActionResult> RemoveSubGroups(long? membershipId, long[] subMembershipsId,
        CancellationToken token)
    {
        if (!membershipId.HasValue || subMembershipsId == null || subMembershipsId.Length == 0)
            return Ok;

        await using IRepository<Membership> repository = _repository.Value.Of<Membership>(false).WithTracking();

        Membership membership = await repository.WithTracking()
            .Include(e => e.SubGroups)
            .FirstAsync(membershipId, token);

        // SubGroups is included for the listed groups so their reverse links are loaded and can be
        // removed in the second loop.
        List<Membership> groups = await repository.WithTracking()
            .Include(e => e.SubGroups)
            .Where(e => subMembershipsId.Contains(e.Id)).ToListAsync(token);

        foreach (Membership subGroup in groups)
        {
            _ = membership.SubGroups.Remove(subGroup);
        }

        foreach (Membership group in groups)
        {
            _ = group.SubGroups.Remove(membership);
        }

        return await repository.SaveAsync(token);
    }

    /// <summary>
    /// Links the own memberships of the given accounts as direct children. Duplicate account ids
    /// are folded, memberships without a positive id are skipped, and existing children are not
    /// added again. It ends with UpdateAsync rather than SaveAsync.
    /// </summary>
    public async Task<IActionResult> Add(long? membershipId, long[] accountIds, CancellationToken token)
    {
        if (accountIds == null || accountIds.Length <= 0)
            return Ok;

        await using IRepository<Membership> repository = _repository.Value.Of<Membership>(false).WithTracking();

        Membership membership = await repository.WithTracking()
            .Include(e => e.SubGroups)
            .FirstAsync(membershipId, token);

        List<long> membershipIds = new List<long>();
        foreach (long accountId in accountIds.Distinct())
        {
            // Creates and stores a membership for any account that has none yet.
            long? result = await MembershipId<Account>(accountId, token);

            if (result.HasValue && result.Value > 0)
                membershipIds.Add(result.Value);
        }

        HashSet<long> alreadyLinked = membership.SubGroups.Select(m => m.Id).ToHashSet();

        foreach (long id in membershipIds.Where(id => !alreadyLinked.Contains(id)))
        {
            // One load per new link.
            Membership subMembership = await repository.FirstAsync(id, token);
            membership.SubGroups.Add(subMembership);
        }

        return await repository.UpdateAsync(membership, token);
    }

    public async Task<IActionResult> Add(long? membershipId, long? accountId, CancellationToken token)
    {
        await using IRepository<Membership> repository = _repository.Value.Of<Membership>(false).WithTracking();

        Membership membership = await repository.WithTracking()
            .Include(e => e.SubGroups)
            .FirstAsync(membershipId, token);

        // The lookup creates a missing account membership, so null comes back for example when
        // accountId is empty.
        long? accountMembershipId = await MembershipId<Account>(accountId, token);

        if (accountMembershipId is null)
            return Error(Lang.Failed_to_create_membership);

        if (membership.SubGroups.All(m => m.Id != accountMembershipId))
        {
            Membership subMembership = await repository.FirstAsync(accountMembershipId, token);
            membership.SubGroups.Add(subMembership);
        }

        return await repository.SaveAsync(token);
    }

    public async Task<IActionResult> Remove(long? membershipId, long? accountId, CancellationToken token)
    {
        await using IRepository<Membership> repository = _repository.Value.Of<Membership>(false).WithTracking();

        Membership membership = await repository.WithTracking()
            .Include(e => e.SubGroups)
            .FirstAsync(membershipId, token);

        // Reads the account row directly instead of calling MembershipId, so removing never
        // creates a membership. An account with none leaves nothing to remove.
        long? accountMembershipId = await repository.Of<Account>().Where(a => a.Id == accountId)
            .Select(a => a.MembershipId).FirstOrDefaultAsync(token);

        if (accountMembershipId is null)
            return Ok;

        Membership? subMembership = membership.SubGroups.FirstOrDefault(m => m.Id == accountMembershipId);

        if (subMembership is not null)
            membership.SubGroups.Remove(subMembership);

        return await repository.SaveAsync(token);
    }

    /// <summary>
    /// Yields the ids of accounts whose own membership is a direct child, then, if asked, recurses
    /// into every child. For example, with G→[A1, S] and S→[A2], where A1 and A2 belong to accounts
    /// 1 and 2, it yields 1 and then 2. One visited set spans the whole enumeration.
    /// </summary>
    public IAsyncEnumerable<long> Members(long? membershipId, bool includeSubGroups, CancellationToken token)
    {
        return Members(membershipId, includeSubGroups, [], token);
    }

    private async IAsyncEnumerable<long> Members(long? membershipId, bool includeSubGroups, HashSet<long> visited,
        [EnumeratorCancellation] CancellationToken token)
    {
        // A null id throws when enumeration starts, not when this is called.
        ArgumentNullException.ThrowIfNull(membershipId, nameof(membershipId));

        // Prevent infinite recursion on circular references
        if (!visited.Add(membershipId.Value))
            yield break;

        // Loads the ids of the direct children in one query. An unknown membership yields nothing.
        var result = await _repository.Value
            .Where(e => e.Id == membershipId)
            .Select(e => new { SubMembershipIds = e.SubGroups.Select(v => v.Id) })
            .FirstOrDefaultAsync(token);

        if (result is null)
            yield break;

        List<long> accountsInSubMemberships = result.SubMembershipIds.ToList();

        if (accountsInSubMemberships.Count > 0)
        {
            List<long> accountIds = await _repository.Value.Of<Account>()
                .Where(a => a.MembershipId != null && accountsInSubMemberships.Contains(a.MembershipId.Value))
                .Select(a => a.Id).ToListAsync(token);

            foreach (long accountId in accountIds)
            {
                yield return accountId;
            }
        }

        // Without includeSubGroups only the direct account members are returned.
        if (!includeSubGroups)
            yield break;

        foreach (long subMembershipId in accountsInSubMemberships)
        {
            await using IAsyncEnumerator<long> enumerator = Members(subMembershipId, includeSubGroups, visited, token)
                .GetAsyncEnumerator();
            while (await enumerator.MoveNextAsync())
            {
                long id = enumerator.Current;
                yield return id;
            }
        }
    }

    /// <summary>
    /// Yields the membership itself and then every nested child depth-first, each id once. For
    /// example, with A→[B, C] and B→[D], the order is A, B, D, C. Queries run lazily, one per node,
    /// so a consumer that stops early skips the rest.
    /// </summary>
    public IAsyncEnumerable<long> Groups(long? membershipId, CancellationToken token)
    {
        return Groups(membershipId, [], token);
    }

    private async IAsyncEnumerable<long> Groups(long? membershipId, HashSet<long> visited,
        [EnumeratorCancellation] CancellationToken token)
    {
        ArgumentNullException.ThrowIfNull(membershipId, nameof(membershipId));

        // Prevent infinite recursion on circular references
        if (!visited.Add(membershipId.Value))
            yield break;

        yield return membershipId.Value;

        List<long> subMembershipIds = await _repository.Value
            .Where(e => e.Id == membershipId)
            .SelectMany(e => e.SubGroups)
            .Select(v => v.Id).ToListAsync(token);

        foreach (long subId in subMembershipIds)
        {
            await using IAsyncEnumerator<long> enumerator = Groups(subId, visited, token).GetAsyncEnumerator();

            while (await enumerator.MoveNextAsync())
            {
                long id = enumerator.Current;
                yield return id;
            }
        }
    }

    /// <summary>
    /// Builds an unexecuted query over Permission rows for the context's grantor and normalized
    /// kind. A row applies to the given entity id or, when its EntityId is null, to every entity.
    /// Its action must equal the requested one, be All when Read is asked, or be None.
    /// </summary>
    public IQueryable<long> Groups(MembershipContext context)
    {
        EntityKind entity = context.EntityKind.Define().Kind;

        var repository = _repository.Value.Of<Permission>();

        return repository.Where(e =>
                e.GrantorId == context.GrantorId &&
                e.Entity == entity && (e.EntityId == null ||
                                       e.EntityId == context.EntityId) &&
                (e.Action == context.Action ||
                 (context.Action == EntityAction.Read && e.Action == EntityAction.All) ||
                 e.Action == EntityAction.None))
            .OrderByDescending(e => e.MembershipId == context.MembershipId)
            .ThenByDescending(e => e.Membership.SubGroups.Any(m => m.Id == context.MembershipId))
            .ThenByDescending(e => e.EntityId == context.EntityId)
            .ThenByDescending(e => e.Action == EntityAction.All).ThenByDescending(e => e.Action == EntityAction.Read)
            .Select(e => e.MembershipId);
    }

    #endregion

    #region Delete

    /// <summary>
    /// Counts distinct accounts. An account reached through several groups is counted once.
    /// </summary>
    public async Task<int> Count(long? membershipId, bool includeSubGroups, CancellationToken token)
    {
        HashSet<long> seen = new HashSet<long>();

        await using IAsyncEnumerator<long> e =
            Members(membershipId, includeSubGroups, token).GetAsyncEnumerator();

        while (await e.MoveNextAsync())
            seen.Add(e.Current);

        return seen.Count;
    }

    public async Task<IActionResult> Delete(long? membershipId, CancellationToken token)
    {
        // A null id throws instead of reaching the repository.
        ArgumentNullException.ThrowIfNull(membershipId, nameof(membershipId));

        return await _repository.Value.DeleteAsync(membershipId, token);
    }

    #endregion

    #region Extra

    /// <summary>
    /// Cached per membership id. It climbs MemberOf one parent at a time, for at most 50 steps, and
    /// returns the EntityId of the first Organization membership it reaches. For example, M member
    /// of G and G member of an Organization membership with EntityId 7 gives 7 after two steps.
    /// Only one branch is followed.
    /// </summary>
    public async Task<long?> GetOrganization(long? membershipId, CancellationToken token)
    {
        if (membershipId is null)
            return null;

        return await Cached(nameof(GetOrganization), membershipId, async () =>
        {
            long? currentId = membershipId;
            HashSet<long> visited = [];
            int depth = 0;

            while (depth < _maxDepth)
            {
                Id id = currentId;
                var organizationMembership = await _repository.Value.Of<Membership>()
                    .Where(e => e.Id == id &&
                                e.Entity == EntityKind.Organization && e.EntityId.HasValue)
                    .Select(e => new { OrgId = e.EntityId}).FirstOrDefaultAsync(token);

                if (organizationMembership?.OrgId is not null)
                    return organizationMembership.OrgId;

                long[] parentGroupIds = await _repository.Value
                    .Where(e => e.Id == currentId)
                    .SelectMany(e => e.MemberOf)
                    .Select(p => p.Id)
                    .ToArrayAsync(token);

                // Takes the first parent not seen before. When there are no parents, or all were
                // seen, FirstOrDefault gives 0 and the walk stops.
                long nextId = parentGroupIds.FirstOrDefault(pId => visited.Add(pId));
                if (nextId <= 0)
                    break;

                currentId = nextId;
                depth++;
            }

            return null;
        });
    }

    /// <summary>
    /// Returns the organization followed by its ancestors up toward the root. For example, 5 with
    /// parent 3 and 3 with parent 1 gives [5, 3, 1]. A repeated id or 50 steps ends the list, and
    /// an id with no row still yields [id].
    /// </summary>
    public async Task<List<long>> OrganizationAncestors(long? organizationId, CancellationToken token)
    {
        var organizationIds = new List<long>();

        if (!organizationId.HasValue)
            return organizationIds;

        organizationIds.Add(organizationId.Value);

        long? currentId = organizationId;
        HashSet<long> visitedOrgs = [organizationId.Value];
        int currentDepth = 0;

        while (currentDepth < _maxDepth)
        {
            long? id = currentId;
            List<long> parents = await _repository.Value.Of<Organization>()
                .Where(e => e.Id == id && e.ParentId.HasValue)
                .Select(e => e.ParentId!.Value)
                .ToListAsync(token);

            if (parents.Count <= 0) break;

            // Only the first parent row is followed.
            long parentId = parents[0];
            if (!visitedOrgs.Add(parentId)) break;

            organizationIds.Add(parentId);
            currentId = parentId;
            currentDepth++;
        }

        return organizationIds;
    }

    /// <summary>
    /// Returns the account's own membership plus every membership that contains it directly or
    /// through other groups. An account with no membership gives an empty set, and nothing is
    /// created.
    /// </summary>
    public async Task<HashSet<long>> AccountMemberships(long accountId,
        CancellationToken token = default)
    {
        var result = new HashSet<long>();
        var toProcess = new Stack<long>();

        // Start with the account’s own membership (if any)
        long? accountMembershipId = await MembershipId<Account>(accountId, token);

        if (!accountMembershipId.HasValue)
            return result;

        if (result.Add(accountMembershipId.Value))
            toProcess.Push(accountMembershipId.Value);

        await using var repository = _repository.Value.Of<Membership>(false);

        int depth = 0;

        // process in batches using a stack to minimize DB roundtrips
        while (toProcess.Count > 0 && depth < _maxDepth)
        {
            // The whole stack is taken as one batch, so each round is one query for a whole level,
            // and at most 50 levels are read.
            var currentBatch = toProcess.ToList();
            toProcess.Clear();

            List<long> parentIds = await repository
                .Where(m => currentBatch.Contains(m.Id))
                .SelectMany(m => m.MemberOf)
                .Select(p => p.Id)
                .Distinct()
                .ToListAsync(token);

            // Only ids not already in the result are pushed, which ends cycles and avoids querying
            // a membership twice.
            foreach (long pId in parentIds.Where(pId => result.Add(pId)))
            {
                toProcess.Push(pId);
            }

            depth++;
        }

        return result;
    }

    /// <summary>
    /// Cached per entity type name and id. Only Account and Organization are handled, and any other
    /// type throws inside the cached lookup. When the owner has no positive membership id, a Read
    /// membership for that kind is created, its id is written to the owner's MembershipId, and the
    /// id is returned.
    /// </summary>
    public async Task<long?> MembershipId<TEntity>(long? entityId, CancellationToken token)
        where TEntity : IHaveMembership<long?>
    {
        // Empty ids return null without touching the cache or the database.
        if (entityId.IsEmpty())
            return null;

        return await Cached($"{nameof(MembershipId)}{typeof(TEntity).Name}", entityId, async () =>
        {
            long? membershipId;
            if (typeof(TEntity) == typeof(Account))
            {
                membershipId = await _repository.Value.Of<Account>()
                    .Where(a => a.Id == entityId)
                    .Select(a => a.MembershipId).FirstOrDefaultAsync(token);
            }
            else if (typeof(TEntity) == typeof(Organization))
            {
                membershipId = await _repository.Value.Of<Organization>()
                    .Where(o => o.Id == entityId)
                    .Select(o => o.MembershipId).FirstOrDefaultAsync(token);
            }
            else
            {
                throw new InvalidOperationException($"Unsupported entity type: {typeof(TEntity).Name}");
            }
            
            // Zero or negative ids count as missing, so a new membership is created and stored.
            if (membershipId is not null and > 0)
                return membershipId;

            // The form sets an action, so the rule in Create that a non-Default entity needs one
            // is met.
            Membership membership = await Create(new MembershipCreateForm
            {
                Entity = EntityKind.Of<TEntity>(),
                Action = EntityAction.Read
            }, token);


            if (typeof(TEntity) == typeof(Account))
            {
                await _repository.Value.Of<Account>(true)
                    .Update(entityId)
                    .Set(e => e.MembershipId, membership.Id)
                    .SaveAsync(token).Throw();
            }
            else if (typeof(TEntity) == typeof(Organization))
            {
                await _repository.Value.Of<Organization>(true)
                    .Update(entityId)
                    .Set(e => e.MembershipId, membership.Id)
                    .SaveAsync(token).Throw();
            }

            return membership.Id;
        });
    }

    #endregion
}
