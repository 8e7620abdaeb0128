/*
 * Builds unsaved audit Operation records for entities tracked by an EF Core DbContext, starting
 * from the DbContextEventData that EF Core passes to interceptors. GetOperation and
 * GetRelationOperation turn one change-tracker entry into an Operation. They rely on
 * GetOrganizationId to find the owning organization and on Describe to produce a display name and
 * description. MakeOperation builds an Operation from an explicit action and state, while
 * GetOwnerId and GetAccount resolve who owns or performed a change. Most resolvers walk a fixed
 * chain of interfaces and stop at the first non-empty value, querying only when a key is set and
 * otherwise reading a navigation property by name.
 */
using System.Linq.Expressions;
using System.Reflection;
using galneTra.Platform.Extensions;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Standard.Extensions;
using static galneTra.Platform.Standard.Lang;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Hr.Definition;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Security;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Models.Security.Identity;
using Humanizer;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Query;

namespace galneTra.Data.Standard.Extensions;

/// <summary>
/// Stateless extension methods; every method takes the DbContext or event data it needs as an
/// argument, so nothing is shared between calls.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// Returns the new Operation together with the resolved organization id and, when one is at
    /// hand, the Organization entity itself. The Operation is built but not added to the context.
    /// </summary>
    public static async Task<(Operation? operation, long? organizationId, Organization? organization)>
        GetOperation(this DbContextEventData eventData, IRootEntity? entryEntity, EntityState entryState,
            IAccount? account, CancellationToken token)
    {
        // A null entity short-circuits before any query, giving (null, null, null).
        if (entryEntity is null)
            return (null, null, null);

        // Resolved before the Operation is built so the caller receives the organization alongside
        // it.
        long? organizationId = await eventData.Context.GetOrganizationId(entryEntity, token);
        // The Organization object is only available when the entity is itself an Organization or
        // carries one in its navigation.
        Organization? organization = entryEntity as Organization;
        // With no id found, the "Organization" navigation is read by name, which covers an
        // organization being saved in the same batch that has no key yet.
        if (organizationId.IsEmpty())
            organization = entryEntity.GetPropertyValue<Organization>("Organization");

        if (eventData.Context is null)
            return (null, null, null);

        // Finds the operation already attached to the entity. A set OperationId is loaded with
        // query filters ignored, an unset one falls back to the "Operation" navigation, and an
        // entity that is itself an Operation is used as is. Arms are tried top to bottom.
        Operation? operation = entryEntity switch
        {
            IHaveOperation<long?> rootEntity when rootEntity.OperationId.NotEmpty() => await eventData.Context
                .Set<Operation>().IgnoreQueryFilters()
                .FirstAsync(rootEntity.OperationId, token),
            IHaveOperation rootEntity when rootEntity.OperationId.NotEmpty() => await eventData.Context
                .Set<Operation>().IgnoreQueryFilters()
                .FirstAsync(rootEntity.OperationId, token),
            IHaveOperation<long?> or IHaveOperation => entryEntity.GetPropertyValue<Operation>("Operation"),
            _ => entryEntity as Operation
        };

        (string name, string? description) = await entryEntity.Describe(operation?.Action ?? entryState.ToAction(),
            operation?.State ?? entryState.ToState(), eventData.Context, token);

        // One timestamp is reused so that CreatedOn and EditedOn of the new Operation are
        // identical.
        DateTimeOffset moment = DateTimeOffset.UtcNow;

        // Action and State are derived from the entry state and entity timestamps rather than
        // copied from the prior operation. For example, a Modified entity whose DeletedOn is set
        // is recorded as Delete/Deleted, i.e. treated as a soft delete. A Modified entity with
        // CreatedOn equal to EditedOn becomes Add/Approved. Any other Modified entity becomes
        // Update/Pending unless its prior operation is an Approve.
        Operation newOperation = new()
        {
            Name = name,
            Description = description,

            Entity = entryEntity.Kind(),
            EntityId = entryEntity.Id,

            Action = entryState switch
            {
                EntityState.Deleted => EntityAction.Delete,
                EntityState.Modified when entryEntity.DeletedOn.HasValue => EntityAction.Delete,
                _ => entryEntity switch
                {
                    IHaveOperation<long?> when operation is { Action: EntityAction.Approve } =>
                        EntityAction.Approve,
                    IHaveOperation when operation is { Action: EntityAction.Approve } =>
                        EntityAction.Approve,
                    _ when entryEntity.CreatedOn == entryEntity.EditedOn => EntityAction.Add,
                    _ => EntityAction.Update
                }
            },

            State = entryState switch
            {
                EntityState.Deleted => ActionState.Deleted,
                EntityState.Modified when entryEntity.DeletedOn.HasValue => ActionState.Deleted,
                _ => entryEntity switch
                {
                    IHaveOperation<long?> when operation is
                            { Action: EntityAction.Approve, State: ActionState.Undone } => ActionState.Undone,
                    IHaveOperation when operation is { Action: EntityAction.Approve, State: ActionState.Undone } =>
                        ActionState.Undone,
                    _ when entryEntity.CreatedOn == entryEntity.EditedOn => ActionState.Approved,
                    _ when entryState == EntityState.Added => ActionState.Approved,
                    _ => ActionState.Pending
                }
            },

            CreatedOn = moment,
            CreatedBy = account?.Id ?? 0,
            EditedOn = moment,
            EditedBy = account?.Id ?? 0
        };

        // organizationId can be empty even when organization was taken from the navigation, so
        // callers may need to read both.
        return (newOperation, organizationId, organization);
    }


    /// <summary>
    /// Audits rows of a many-to-many join entry, which has no IRootEntity of its own. Only the
    /// "MembershipMembership" join produces an Operation; every other entry, or any failed lookup,
    /// yields (null, null).
    /// </summary>
    public static async Task<(Operation? operation, long? organizationId)>
        GetRelationOperation(this DbContextEventData eventData, EntityEntry entry, IAccount? account,
            CancellationToken token)
    {
        // state maps entry.State through ToState: Added gives Approved and Deleted gives Deleted.
        // The switch below handles only those two.
        DbContext? db = eventData.Context;
        ActionState state = entry.State.ToState();
        if (db is null)
            return default;

        // The join row's first and last properties are taken as its two key columns, left and
        // right. This depends on the property order of the join entity's metadata.
        PropertyEntry? leftEntryProperty = entry.Properties.FirstOrDefault();
        PropertyEntry? rightEntryProperty = entry.Properties.LastOrDefault();
        if (leftEntryProperty is null || rightEntryProperty is null)
            return default;

        Type? leftEntryType = leftEntryProperty.Metadata.PropertyInfo?.PropertyType;
        Type? rightEntryType = rightEntryProperty.Metadata.PropertyInfo?.PropertyType;

        if (leftEntryType is null || rightEntryType is null)
            return default;

        // Both keys must currently hold a long. A missing or differently typed value ends the
        // method.
        if (leftEntryProperty.CurrentValue is not long leftEntryId)
            return default;
        if (rightEntryProperty.CurrentValue is not long rightEntryId)
            return default;

        // In this join the left key is matched against Permission.MembershipId and the right key
        // against Team.MembershipId. The first match of each is used.
        if (entry.Metadata.Name is "MembershipMembership")
        {
            // FirstOrDefaultAsync applies normal query filters here, unlike the IgnoreQueryFilters
            // lookups elsewhere, so a filtered-out permission or team ends the method.
            Permission? permission = await db.Set<Permission>()
                .Where(e => e.MembershipId == leftEntryId)
                .FirstOrDefaultAsync(token);

            if (permission is null)
                return default;

            Team? team = await db.Set<Team>()
                .Where(e => e.MembershipId == rightEntryId)
                .FirstOrDefaultAsync(token);

            if (team is null)
                return default;

            (Operation? operation, long? organizationId, Organization? _) =
                await GetOperation(eventData, permission, entry.State, account, token);

            // The base Operation is built for the permission, so its Entity, EntityId and
            // organization are the permission's. Name, description and items are then overwritten
            // to describe the team's grant or revocation.
            if (operation is null)
                return default;

            switch (state)
            {
                // A new link is recorded as a grant. Its DbObject item has no Initial value and
                // the permission's action name as the new Value.
                case ActionState.Approved:
                    operation.Name = $"{Permission_Grant}: {team.Name}";
                    operation.Description =
                        string.Format(Operation__0__has_been_granted__1__access_to__2_, team.Name,
                            permission.Action.GetName(),
                            permission.Entity.GetName().Pluralize());
                    operation.Items.Add(new DbObject
                    {
                        Name = permission.Entity.GetName().Pluralize(), Initial = null,
                        Value = permission.Action.GetName()
                    });
                    break;
                // A removed link is recorded as a revocation. Its item moves from the action name
                // (Initial) to Not_authorized (Value).
                case ActionState.Deleted:
                    operation.Name = $"{Permission_Revocation}: {team.Name}";
                    operation.Description =
                        string.Format(Operation__0__has_been_removed_from__1__access_to__2_, team.Name,
                            permission.Action.GetName(), permission.Entity.GetName().Pluralize());
                    operation.Items.Add(new DbObject
                    {
                        Name = permission.Entity.GetName().Pluralize(), Initial = permission.Action.GetName(),
                        Value = Not_authorized
                    });
                    break;
                // A Modified entry maps to Pending and lands here, as does any state other than
                // Added or Deleted, so the method throws instead of returning an Operation.
                default:
                    throw new ArgumentOutOfRangeException(nameof(state), state, null);
            }

            return (operation, organizationId);
        }

        // Any other join entity is not audited by this method.
        return default;
    }

    /// <summary>
    /// Resolves the organization an entity belongs to by trying sources in order. Each later step
    /// runs only while id is still empty, so the earliest source wins and later queries are
    /// skipped.
    /// </summary>
    public static async Task<long?> GetOrganizationId(this DbContext context, IRootEntity? rootEntity,
        CancellationToken token)
    {
        if (rootEntity is null)
            return default;

        // Cheapest source first: the entity's own Id when it is an Organization, otherwise an
        // OrganizationId from whichever IHaveOrganization variant it implements.
        long? id = (rootEntity as Organization)?.Id ??
                   ((rootEntity as IHaveOrganization)?.OrganizationId ??
                    (rootEntity as IHaveOrganization<long?>)?.OrganizationId ??
                    (rootEntity as IHaveOrganization<long>)?.OrganizationId).OrNull();

        // ReSharper disable once InvertIf
        if (id.IsEmpty())
        {
            // Entity kinds can register their own GetOrganization delegate, which is consulted
            // before the generic staff and delivery fallbacks.
            EntityDefinition? definition = EntityKind.Get(rootEntity);
            if (definition?.GetOrganization is not null)
                id = await definition.GetOrganization(rootEntity, context, token);
        }

        // Staff rows are read with IgnoreQueryFilters so that global query filters on Staff cannot
        // hide the row. FirstAsync is used, so an unmatched StaffId fails instead of yielding
        // null.
        if (id.IsEmpty() && rootEntity is IHaveStaff<long?> iHaveOptionalStaff &&
            iHaveOptionalStaff.StaffId.NotEmpty())
            id = await context.Set<Staff>().IgnoreQueryFilters()
                .Where(e => e.Id == iHaveOptionalStaff.StaffId)
                .Select(e => e.OrganizationId)
                .FirstAsync(token);

        if (id.IsEmpty() && rootEntity is IHaveStaff iHaveStaff && iHaveStaff.StaffId.NotEmpty())
            id = await context.Set<Staff>()
                .IgnoreQueryFilters()
                .Where(e => e.Id == iHaveStaff.StaffId)
                .Select(e => e.OrganizationId)
                .FirstAsync(token);

        // A delivery reaches its organization through its batch's staff member.
        if (id.IsEmpty() && rootEntity is IHaveDelivery<long?> iHaveDelivery)
        {
            // Without a BatchId the batch is likely unsaved, so the "DeliveryBatch" navigation is
            // read instead. If that is empty too, id stays empty.
            if (iHaveDelivery.BatchId.IsEmpty())
            {
                DeliveryBatch? delivery = iHaveDelivery.GetPropertyValue<DeliveryBatch>("DeliveryBatch");
                if (delivery.NotEmpty())
                    id = await context.Set<Staff>()
                        .IgnoreQueryFilters()
                        .Where(e => e.Id == delivery.StaffId)
                        .Select(e => e.OrganizationId)
                        .FirstAsync(token);
            }
            else
            {
                // With a BatchId the path takes two queries, batch then staff, and each one fails
                // if its row is missing.
                DeliveryBatch delivery = await context
                    .Set<DeliveryBatch>()
                    .IgnoreQueryFilters()
                    .Where(e => e.Id == iHaveDelivery.BatchId)
                    .FirstAsync(token);

                id = await context.Set<Staff>()
                    .IgnoreQueryFilters()
                    .Where(e => e.Id == delivery.StaffId)
                    .Select(e => e.OrganizationId)
                    .FirstAsync(token);
            }
        }

        // A job position takes the organization of the first staff member holding it.
        // FirstOrDefaultAsync lets a position nobody holds fall through to an empty result.
        if (id.IsEmpty() && rootEntity is JobPosition jobPosition)
            id = await context.Set<Staff>()
                .IgnoreQueryFilters()
                .Where(e => e.JobPositionId == jobPosition.Id)
                .Select(e => e.OrganizationId)
                .FirstOrDefaultAsync(token);

        // Empty ids are normalized to null, so callers only need a null check.
        return id.NotEmpty() ? id : default;
    }

    /// <summary>
    /// A kind-specific GetOwner delegate takes precedence. After it, the switch returns the first
    /// matching interface's non-empty id, in the order account, owner, staff.
    /// </summary>
    public static async Task<long?> GetOwnerId(this DbContext context, IRootEntity? rootEntity,
        CancellationToken token)
    {
        if (rootEntity is null)
            return default;

        Func<IRootEntity, DbContext, CancellationToken, Task<long?>>? getOwner = EntityKind.Get(rootEntity)?.GetOwner;
        if (getOwner is not null)
            return await getOwner(rootEntity, context, token);

        // An entity implementing several interfaces is resolved by the earliest arm. For example,
        // one with both AccountId and OwnerId set returns AccountId. Staff arms cost a query for
        // Staff.AccountId.
        return rootEntity switch
        {
            IHaveAccount withAccount when withAccount.AccountId.NotEmpty() => withAccount.AccountId,
            IHaveAccount<long?> withOptionalAccount when withOptionalAccount.AccountId.NotEmpty() => withOptionalAccount.AccountId,
            IHaveOwner withOwner when withOwner.OwnerId.NotEmpty() => withOwner.OwnerId,
            IHaveOwner<long?> withOptionalOwner when withOptionalOwner.OwnerId.NotEmpty() => withOptionalOwner.OwnerId,
            IHaveStaff iHaveStaff when iHaveStaff.StaffId.NotEmpty() => await context
                .Set<Staff>()
                .IgnoreQueryFilters()
                .Where(e => e.Id == iHaveStaff.StaffId)
                .Select(e => e.AccountId)
                .FirstAsync(token),
            IHaveStaff<long?> withOptionalStaff when withOptionalStaff.StaffId.NotEmpty() => await context
                .Set<Staff>()
                .IgnoreQueryFilters()
                .Where(e => e.Id == withOptionalStaff.StaffId)
                .Select(e => e.AccountId)
                .FirstAsync(token),
            _ => default
        };
    }

    /// <summary>
    /// Returns the given account when it is authenticated. Otherwise it picks an account id from
    /// the pending changes in the context.
    /// </summary>
    public static IAccount GetAccount(this DbContextEventData eventData, IAccount? account)
    {
        // Only entries being added, modified or deleted are considered, in change-tracker order.
        List<EntityEntry<IHaveId>>? entries =
            eventData.Context?.ChangeTracker.Entries<IHaveId>().Where(e =>
                    e.State == EntityState.Added || e.State == EntityState.Modified || e.State == EntityState.Deleted)
                .ToList();

        // Each entry is mapped to a lightweight Account carrying only an Id, and the first one
        // passing the filter below is chosen. Several arms map an empty key to Id 1, so an entry
        // with no usable key still yields an account instead of being skipped.
        if (account is null || (account.IsAuthenticated is false))
            account = entries?.Select(entry => entry.Entity switch
                {
                    Account e when e.Id.IsEmpty() => new Account { Id = 1 },
                    Account e => new Account { Id = e.Id },
                    IHaveAccount e when e.AccountId.IsEmpty() => new Account { Id = 1 },
                    IHaveAccount e when e.AccountId.NotEmpty() => new Account { Id = e.AccountId },
                    IHaveOwner e when e.OwnerId.IsEmpty() => new Account { Id = 1 },
                    IHaveOwner e when e.OwnerId.NotEmpty() => new Account { Id = e.OwnerId },
                    IHaveOwner<long?> e when e.OwnerId.NotEmpty() => new Account { Id = e.OwnerId.GetValueOrDefault() },
                    IHaveAccount<long?> e when e.AccountId.NotEmpty() =>
                        new Account { Id = e.AccountId ?? (long)Id.Empty },
                    IRootEntity e when e.CreatedBy.NotEmpty() => new Account { Id = e.CreatedBy },
                    _ => new Account { Id = 1 }
                })
                .FirstOrDefault(e => e.Id.NotEmpty() && (decimal)e.Id != 0);

        // The ! only silences the nullable warning. With no Context, or no entry passing the
        // filter, the returned value is null.
        return account!;
    }

    /// <summary>
    /// Loads the entity an Operation refers to, by its stored Entity kind and EntityId.
    /// </summary>
    public static async Task<IRootEntity?> GetEntity(this Operation rootEntity, DbContext context,
        CancellationToken token)
    {
        return await context.FirstOrDefaultAsync(rootEntity.Entity, rootEntity.EntityId, token);
    }

    /// <summary>
    /// Same lookup as above when kind and id are held separately.
    /// </summary>
    public static async Task<IRootEntity?> GetEntity(this DbContext context, EntityKind entityKind, long? entityId,
        CancellationToken token)
    {
        return await context.FirstOrDefaultAsync(entityKind, entityId, token);
    }

    /// <summary>
    /// Produces a display name and a description for an entity. For Approve actions it rewrites
    /// both to describe the approval step. A null entity returns (null, null).
    /// </summary>
    public static async Task<(string name, string? description)> Describe(this IRootEntity? rootEntity,
        EntityAction requestedAction,
        ActionState requestedState, DbContext context, CancellationToken token)
    {
        if (rootEntity is null)
            return default;

        // name starts empty, and each block below runs only while it is still empty, so the first
        // source that yields a value wins.
        string name = "";
        string? description = null;

        // FullName is preferred over Name when both exist.
        if (rootEntity is IHaveFullName withFullName && withFullName.FullName.NotEmpty())
            name = withFullName.FullName!;

        // ReSharper disable once InvertIf
        if (name.IsEmpty() && rootEntity is IHaveName withName) name = withName.Name;

        // A set AccountId leads to the account's FullName.
        if (name.IsEmpty() && rootEntity is IHaveAccount withAccount && withAccount.AccountId.NotEmpty())
        {
            // NoThrow is applied only to this account lookup; the other lookups in this method let
            // FirstAsync throw. An account saved with the entity is not stored yet: its navigation names it.
            Account account = await context.Set<Account>().FirstAsync(withAccount.AccountId, token).NoThrow()
                              ?? withAccount.GetPropertyValue<Account>("Account");
            name = account.FullName;
        }

        // For optional keys, an empty id means the related row may be unsaved, so the navigation
        // is read by name. A set id is loaded with FirstAsync, which fails when the row is
        // missing.
        if (name.IsEmpty() && rootEntity is IHaveAccount<long?> withOptionalAccount)
        {
            if (withOptionalAccount.AccountId.IsEmpty())
            {
                Account? account = withOptionalAccount.GetPropertyValue<Account>("Account");
                if (account.NotEmpty())
                    name = account.FullName;
            }
            else if (withOptionalAccount.AccountId.NotEmpty())
            {
                Account account = await context.Set<Account>().FirstAsync(withOptionalAccount.AccountId, token);
                name = account.FullName;
            }
        }

        if (name.IsEmpty() && rootEntity is IUserEntity<Account> userEntity)
        {
            if (userEntity.AccountId.IsEmpty())
            {
                Account? account = userEntity.GetPropertyValue<Account>("Account");
                if (account.NotEmpty())
                    name = account.FullName;
            }
            else if (userEntity.AccountId.NotEmpty())
            {
                Account account = await context.Set<Account>().FirstAsync(userEntity.AccountId, token);
                name = account.FullName;
            }
        }

        // The non-optional owner id is queried without an emptiness check.
        if (name.IsEmpty() && rootEntity is IHaveOwner withOwner)
        {
            Account account = await context.Set<Account>().FirstAsync(withOwner.OwnerId, token);
            name = account.FullName;
        }

        if (name.IsEmpty() && rootEntity is IHaveOwner<long?> withOptionalOwner)
        {
            if (withOptionalOwner.OwnerId.IsEmpty())
            {
                Account? account = withOptionalOwner.GetPropertyValue<Account>("Account");
                if (account.NotEmpty())
                    name = account.FullName;
            }
            else
            {
                Account account = await context.Set<Account>().FirstAsync(withOptionalOwner.OwnerId, token);
                name = account.FullName;
            }
        }

        // Staff and delivery-batch lookups follow the same pattern as accounts: required keys are
        // queried directly, and optional keys fall back to the navigation when empty.
        if (name.IsEmpty() && rootEntity is IHaveStaff withStaff)
        {
            Staff staff = await context.Set<Staff>().FirstAsync(withStaff.StaffId, token);
            name = staff.FullName;
        }

        if (name.IsEmpty() && rootEntity is IHaveStaff<long?> withOptionalStaff)
        {
            if (withOptionalStaff.StaffId.IsEmpty())
            {
                Staff? staff = withOptionalStaff.GetPropertyValue<Staff>("Staff");
                if (staff.NotEmpty())
                    name = staff.FullName;
            }
            else
            {
                Staff staff = await context.Set<Staff>().FirstAsync(withOptionalStaff.StaffId, token);
                name = staff.FullName;
            }
        }

        if (name.IsEmpty() && rootEntity is IHaveDelivery withDelivery)
        {
            DeliveryBatch batch = await context.Set<DeliveryBatch>().FirstAsync(withDelivery.BatchId, token);
            name = batch.Name;
        }

        if (name.IsEmpty() && rootEntity is IHaveDelivery<long?> withOptionalDelivery)
        {
            if (withOptionalDelivery.BatchId.IsEmpty())
            {
                DeliveryBatch? batch = withOptionalDelivery.GetPropertyValue<DeliveryBatch>("DeliveryBatch");
                if (batch.NotEmpty())
                    name = batch.Name;
            }
            else
            {
                DeliveryBatch batch = await context.Set<DeliveryBatch>().FirstAsync(withOptionalDelivery.BatchId, token);
                name = batch.Name;
            }
        }

        // The description falls back from Description to Number to the resolved name, so it is
        // only empty when name is.
        if (description.IsEmpty() && rootEntity is IHaveDescription withDescription)
            description = withDescription.Description;
        if (description.IsEmpty() && rootEntity is IHaveNumber withNumber) description = withNumber.Number;
        if (description.IsEmpty()) description = name;

        // For approvals the description reflects the approval stage. For example, a Requested
        // state uses the lowercased Add text, the humanized lowercase kind and the name. Accepted
        // and Disapproved name the account in EditedBy, taking one extra query each.
        if (requestedAction is EntityAction.Approve)
        {
            description = requestedState switch
            {
                ActionState.Requested or ActionState.Undecided or ActionState.RemovalRequested => string.Format(
                    Extensions_Describe_Approval_request_to__0___1____2_,
                    (requestedState switch
                    {
                        ActionState.Requested => Add,
                        ActionState.RemovalRequested => Delete,
                        ActionState.Undecided => Edit,
                        _ => throw new ArgumentOutOfRangeException(nameof(requestedState), requestedState, null)
                    }).ToLower(), rootEntity.Kind().Humanize().ToLower(), name),
                ActionState.Accepted => string.Format(Extensions_Describe_Has,
                    (await context.Set<Account>().FirstAsync(rootEntity.EditedBy, token)).FullName,
                    Approved.ToLower(),
                    name),
                ActionState.Disapproved => string.Format(Extensions_Describe_Has_To,
                    (await context.Set<Account>().FirstAsync(rootEntity.EditedBy, token))
                    .FullName, Declined.ToLower(), requestedAction.GetName().ToLower(), name),
                _ => string.Format(Approval_of__0____1_, rootEntity.Kind().Humanize().ToLower(), name)
            };
            // The approval name is prefixed with the Approve text and the entity kind, replacing
            // the plain name.
            name = $"{Approve} {rootEntity.Kind().Humanize().ToLower()}: {name}";
        }

        return (name, description);
    }

    /// <summary>
    /// Builds an Operation from an explicit action and state instead of a tracker entry. It is
    /// returned unsaved, with CreatedOn and EditedOn left unset.
    /// </summary>
    public static async Task<Operation> MakeOperation(this IRootEntity entity, EntityAction action,
        ActionState state, long? accountId, string? name, string? stepName, int? maxSteps, int? step,
        DbContext dbContext,
        CancellationToken token)
    {
        (string naming, string? description) =
            await entity.Describe(action, state, dbContext, token);

        // An explicit name overrides the one from Describe, but Describe's description is always
        // used. A null accountId records 0 as creator and editor.
        Operation operation = new()
        {
            Name = name ?? naming,
            Description = description,

            StepName = stepName,
            MaxSteps = maxSteps,
            Step = step,

            Action = action,
            State = state,

            Entity = entity.Kind(),
            EntityId = entity.Id,

            CreatedBy = accountId ?? 0,
            EditedBy = accountId ?? 0
        };

        return operation;
    }

    /// <summary>
    /// Added, Modified and Deleted map directly to Add, Update and Delete. Unchanged and Detached
    /// give Default.
    /// </summary>
    public static EntityAction ToAction(this EntityState state)
    {
        return state switch
        {
            EntityState.Added => EntityAction.Add,
            EntityState.Modified => EntityAction.Update,
            EntityState.Deleted => EntityAction.Delete,
            _ => EntityAction.Default
        };
    }

    /// <summary>
    /// New entries count as already Approved, while modifications start as Pending. Deleted maps to
    /// Deleted, and Unchanged and Detached give Default.
    /// </summary>
    public static ActionState ToState(this EntityState state)
    {
        return state switch
        {
            EntityState.Added => ActionState.Approved,
            EntityState.Modified => ActionState.Pending,
            EntityState.Deleted => ActionState.Deleted,
            _ => ActionState.Default
        };
    }
}
