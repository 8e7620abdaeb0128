/*
 * Hooks EF Core's asynchronous save pipeline so that AuditTrail rows are added to the same context
 * that is being saved. SavingChangesAsync gathers added, modified and deleted entries and resolves
 * the acting account. It then makes two passes: one over auditable root entities and one over
 * dictionary-typed join rows. Both passes hand each entry to CreateAuditTrail. For modified
 * entries, that method diffs scalar properties and references into Operation.Items and adds the
 * trail only if some difference is found. Failures are logged instead of thrown, and the original
 * interception result is always returned.
 */
using galneTra.Data.Standard.Extensions;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Auditing;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Security;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.Extensions.Logging;

namespace galneTra.Security.Auditing;

public class AuditInterceptor : SaveChangesInterceptor
{
    // Constructer
    public AuditInterceptor(ILogger<AuditInterceptor> logger, IAccount account = null)
    {
        // The account is optional and may be null when none is injected. It is passed unchanged to
        // GetAccount, which decides the actual account per save.
        _logger = logger;
        _account = account;
    }

    // Fields
    private readonly IAccount _account;
    private readonly ILogger<AuditInterceptor> _logger;

    // Defaults
    public override async ValueTask<InterceptionResult<int>> SavingChangesAsync
              (DbContextEventData eventData,
               InterceptionResult<int> result,
               CancellationToken token = default)
    {
        // Everything below sits in one try block. A failure in lookup, diffing or Add is logged,
        // and the save goes ahead without the trails not yet added.
        try
        {
            // Retrieve the DbContext from the event data.
            if (eventData.Context is null)
            {
                // Continue...
                return result;
            }

            // Get changed entries.
            var entries = GetChangedEntries(eventData.Context);

            // Check if there are any changes.
            if (!entries.Any())
            {
                // Continue...
                return result;
            }

            // Try get account, else return
            var account = eventData.GetAccount(_account);
            // Every trail stamps AccountId, CreatedBy and EditedBy from this account, so with no
            // account nothing is audited for this save.
            if (account is null)
            {
                return result;
            }

            // Use current UTC time.
            var utcNow = DateTimeOffset.UtcNow;

            // Both passes share the single utcNow, so every trail from one save carries identical
            // CreatedOn and EditedOn values.
            await ProcessRootEntityAudits(entries, eventData, account, utcNow, token);
            await ProcessManyToManyRelationAudits(entries, eventData, account, utcNow, token);
        }
        catch (Exception ex)
        {
            // The exception is swallowed here; auditing problems never surface to the caller of
            // SaveChangesAsync.
            _logger.LogError(ex, ex.Message);
        }

        // The result is passed back untouched, so this interceptor never suppresses or replaces
        // the save itself.
        return result;
    }

    // Track changed entities
    private static List<EntityEntry> GetChangedEntries(DbContext context)
    {
        // Track changed entities that are not Unchanged or Detached.
        return context.ChangeTracker.Entries()
            .Where(e => e.State is EntityState.Added or EntityState.Modified or EntityState.Deleted)
            .ToList();
    }

    private async Task ProcessRootEntityAudits(
        List<EntityEntry> entries,
        DbContextEventData eventData,
        IAccount account,
        DateTimeOffset utcNow,
        CancellationToken token)
    {
        // Only entities that implement IRootEntity and carry AuditableAttribute qualify. Changes
        // to their loaded references are picked up later, through AddModifiedReferences on the
        // root's entry.
        var rootEntries = entries.Where(e => e.Entity is IRootEntity && e.Entity.GetAttribute<AuditableAttribute>() != null);

        foreach (var entry in rootEntries)
        {
            // GetOperation is awaited once per entry, in sequence, and supplies the operation plus
            // an organization id and/or organization object.
            var (operation, organizationId, organization) = await eventData.GetOperation(entry.Entity as IRootEntity, entry.State, account, token);
            await CreateAuditTrail(entry, operation, organizationId, organization, account, utcNow, eventData.Context);
        }
    }

    private async Task ProcessManyToManyRelationAudits(
        List<EntityEntry> entries,
        DbContextEventData eventData,
        IAccount account,
        DateTimeOffset utcNow,
        CancellationToken token)
    {
        // Join rows are only ever added or removed, so Modified is excluded. Entries marked
        // Auditable are left to the root pass, and the dictionary check matches property-bag join
        // entities.
        var manyToManyEntries = entries.Where(e =>
            e.State is EntityState.Added or EntityState.Deleted &&
            e.Entity.GetAttribute<AuditableAttribute>() == null &&
            e.Metadata.ClrType.IsDictionary ());

        foreach (var entry in manyToManyEntries)
        {
            var (operation, organizationId) = await eventData.GetRelationOperation(entry, account, token);
            // No organization object is passed here, so the id from GetRelationOperation is the
            // only source. If that id is empty, CreateAuditTrail skips the entry.
            await CreateAuditTrail(entry, operation, organizationId, null, account, utcNow, eventData.Context);
        }
    }

    private async Task CreateAuditTrail(
        EntityEntry entry,
        Operation? operation,
        long? organizationId,
        Organization? organization,
        IAccount account,
        DateTimeOffset utcNow,
        DbContext? context)
    {
        // The trail is skipped when there is no operation, or when neither the explicit id nor
        // organization?.Id gives a non-empty id.
        if (operation is null || (organizationId ?? organization?.Id).IsEmpty())
        {
            return; // Skip audit if either operation or organization Id is empty
        }

        // The explicit id wins over the object's id. For example, organizationId 7 with an
        // organization whose Id is 9 stores 7.
        var auditEntry = new AuditTrail
        {
            Organization = organization,
            Operation = operation,
            OrganizationId = organizationId ?? organization?.Id,
            AccountId = account.Id,
            CreatedOn = utcNow,
            CreatedBy = account.Id,
            EditedOn = utcNow,
            EditedBy = account.Id
        };

        // Added and Deleted entries are recorded with no property diff. Only Modified entries go
        // on to collect item-level changes.
        if (entry.State != EntityState.Modified)
        {
            context?.Add(auditEntry);
            return;
        }

        // Ensure modified properties are processed properly by managing dependencies
        AddModifiedProperties(entry, auditEntry);
        AddModifiedReferences(entry, auditEntry);

        // A modified entry whose changes were all filtered out, such as only ignored or Id-typed
        // properties, produces no trail at all.
        if (auditEntry.Operation.Items.Any())
        {
            context?.Add(auditEntry);
        }
    }

    // Add modified properties of the root entity
    private void AddModifiedProperties(EntityEntry entry, AuditTrail auditEntry)
    {
        // Add properties from the root entity
        foreach (var item in GetModifiedProperties(entry))
        {
            auditEntry.Operation.Items.Add(item);
        }
    }

    private void AddModifiedReferences(EntityEntry entry, AuditTrail auditEntry)
    {
        // Add changes from referenced entities (if any)
        var references = entry.References.Where(r => r.TargetEntry != null);
        foreach (var reference in references)
        {
            // Only navigations from the runtime model are examined; any other metadata type is
            // silently passed over.
            if(reference.Metadata is RuntimeNavigation navigation)
            {
                // Only the first foreign-key property is compared, so for a composite key the
                // other columns are not diffed.
                var foreignKeyProperty = navigation.ForeignKey.Properties.FirstOrDefault();
                if (foreignKeyProperty is null)
                {
                    continue;
                }

                // The key value lives on this entry only when the navigation is on the dependent
                // side. Otherwise initial and value both stay null, no reference item is added,
                // but the target's own changes are still collected below.
                var fKeyProperty = ((IReadOnlyNavigation)navigation).IsOnDependent ? entry.Property(foreignKeyProperty) : null;
                var initial = fKeyProperty?.OriginalValue?.ToString();
                var value = fKeyProperty?.CurrentValue?.ToString();

                var propertyInfo = entry.Entity.GetType().GetProperty(navigation.Name);
                var (_, kind, typeName, assemblyName) = propertyInfo.GetPropertyIdentity();

                // Worked case: a foreign key with original 3 and current 5 compares "3" with "5"
                // and adds one item, named from the kind.
                if(!string.Equals(initial, value))
                {
                    // Reference is modified
                    auditEntry.Operation.Items.Add(new DbObject
                    {
                        AssemblyName = assemblyName,
                        TypeName = typeName,
                        Name = kind.Kind().GetName(),
                        Initial = initial,
                        Value = value,
                        ReferencedEntity = kind.Kind()
                    });
                }
               
                // Changed scalar properties of the referenced entity are added as new items, with
                // ReferencedEntity set so they can be told apart from the root's own properties.
                foreach (var item in GetModifiedProperties(reference.TargetEntry))
                {
                    auditEntry.Operation.Items.Add(new DbObject
                    {
                        AssemblyName = item.AssemblyName,
                        TypeName = item.TypeName,
                        Name = item.Name,
                        Initial = item.Initial,
                        Value = item.Value,
                        ReferencedEntity = kind.Kind()
                    });
                }
            }
        }
    }

    private static IEnumerable<DbObject> GetModifiedProperties(EntityEntry? entityEntry)
    {
        if (entityEntry is not null)
        {
            // Keys and shadow properties are excluded before reflection, because only mapped CLR
            // properties can be resolved and compared by name.
            foreach (var property in entityEntry.Properties.Where(p => p.IsModified && !p.Metadata.IsKey() && !p.Metadata.IsShadowProperty()))
            {
                // The property is looked up by name on the runtime type. A null result is treated
                // as a skip by ShouldSkipProperty.
                var propertyInfo = entityEntry.Entity.GetType().GetProperty(property.Metadata.Name);

                if (ShouldSkipProperty(propertyInfo))
                    continue;

                var (initial, value) = GetPropertyValues(property);

                // IsModified can be set even when the value did not change. For example, an
                // original 5 and current 5 both render "5", and no item is yielded.
                if (!string.Equals(initial, value))
                {
                    var (name, _, typeName, assemblyName) = propertyInfo.GetPropertyIdentity();

                    yield return new DbObject
                    {
                        AssemblyName = assemblyName,
                        TypeName = typeName,
                        Name = name,
                        Initial = initial,
                        Value = value
                    };
                }
            }
        }
    }

    private static bool ShouldSkipProperty(System.Reflection.PropertyInfo? propertyInfo)
    {
        // A property is skipped if it has no public setter, is of type Id or Id?, or carries
        // AuditIgnoreAttribute (inherited attributes count).
        return propertyInfo?.GetSetMethod() == null ||
               propertyInfo.PropertyType == typeof(Id) ||
               propertyInfo.PropertyType == typeof(Id?) ||
               propertyInfo.GetCustomAttributes(typeof(AuditIgnoreAttribute), true).Any();
    }

    private static (string? initial, string? value) GetPropertyValues(PropertyEntry property)
    {
        // Enums are rendered through GetName, and everything else through ToString. A null stays
        // null, so null-to-value registers as a change.
        string? initial = property.OriginalValue is Enum initialEnum ? initialEnum.GetName() : property.OriginalValue?.ToString();
        string? value = property.CurrentValue is Enum currentEnum ? currentEnum.GetName() : property.CurrentValue?.ToString();

        return (initial, value);
    }
}
