/*
 * Applies a sequence of DiffItem changes to a database, one item at a time, each in its own new
 * DbContext with its own SaveChangesAsync call. ApplyAsync routes each item by its Action and by
 * whether Property is set. The routes are whole-entity add or remove, scalar property assignment,
 * or adding or removing an element of a collection navigation. Stored rows are looked up through a
 * resolver delegate, by default the primary-key lookup built by CreateDefaultResolver. Callbacks
 * can skip items before they run and decide whether to go on after one fails.
 */
using galneTra.Platform.Standard.Models.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace galneTra.Data.Standard;

[Localizable(false)]
public sealed class DbPatcher
{
    /// <summary>
    /// Called once per operation, so every item gets a separate context, which each helper disposes
    /// with await using.
    /// </summary>
    private readonly Func<DbContext> _dbFactory;
    /// <summary>
    /// Returning false stops ApplyAsync after the failing item. The default returns true, so
    /// failures are swallowed and the loop goes on.
    /// </summary>
    private readonly Func<Exception, DiffItem, bool> _onError;
    private readonly Func<DbContext, object, Task<object?>> _getDbValue;
    /// <summary>
    /// Returning false skips the item. The default accepts every item.
    /// </summary>
    private readonly Func<DiffItem, bool> _onPatching;

    public DbPatcher(
        Func<DbContext> dbFactory,
        Func<DiffItem, bool>? onPatching = null,
        Func<Exception, DiffItem, bool>? onError = null,
        Func<DbContext, object, Task<object?>>? getDbValue = null)
    {
        _dbFactory = dbFactory ?? throw new ArgumentNullException(nameof(dbFactory));
        _onPatching = onPatching ?? (_ => true);
        _onError = onError ?? ((_, _) => true);
        _getDbValue = getDbValue ?? CreateDefaultResolver();
    }

    public async Task ApplyAsync(IEnumerable<DiffItem> diffs, CancellationToken token = default)
    {
        foreach (var item in diffs)
            try
            {
                // The filter runs before the null check, so it may receive a null item.
                if (!_onPatching(item))
                    continue;

                if (item is null)
                    continue;

                switch (item.Action)
                {
                    case DiffAction.Assign:
                        await AssignPropertyAsync(item, token);
                        break;
                    // With Property set, Add puts Value into Target's collection navigation.
                    // Without Property, Value itself is inserted as a new entity.
                    case DiffAction.Add when item.Property != null:
                        await AddToCollectionAsync(item, token);
                        break;
                    case DiffAction.Add:
                        await AddEntityAsync(item, token);
                        break;
                    case DiffAction.Remove when item.Property == null:
                        await RemoveEntityAsync(item, token);
                        continue;
                    case DiffAction.Remove:
                        await RemoveFromCollectionAsync(item, token);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any handler land here, including the InvalidOperationException
                // thrown when the resolver finds no stored entity.
                if (!_onError(ex, item))
                    return;
            }
    }

    private async Task AddEntityAsync(DiffItem item, CancellationToken token)
    {
        await using var db = _dbFactory();
        db.Add(item.Value!);
        await db.SaveChangesAsync(token);
    }

    private async Task RemoveEntityAsync(DiffItem item, CancellationToken token)
    {
        await using var db = _dbFactory();
        // Tracking is forced so the resolved entity is tracked and Remove marks it Deleted. If the
        // resolver returns null, nothing is deleted and no error is raised.
        db.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.TrackAll;
        if (await _getDbValue(db, item.Value!) is { } value)
        {
            db.Remove(value);
            await db.SaveChangesAsync(token);
        }
    }

    private async Task AssignPropertyAsync(DiffItem item, CancellationToken token)
    {
        await using var db = _dbFactory();
        db.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.TrackAll;
        db.ChangeTracker.AutoDetectChangesEnabled = true;

        var entity = await _getDbValue(db, item.Target!)
                     ?? throw new InvalidOperationException(
                         $"Entity of type '{item.Target!.GetType().Name}' could not be resolved by the db-value resolver. " +
                         "Ensure the entity exists in the database and that the resolver is configured correctly.");

        // Sets the value through the change tracker by property name, so the property is marked
        // modified. The name must match a mapped property of the resolved entity's type.
        db.Entry(entity).Property(item.Property!.Name).CurrentValue = item.Value;
        await db.SaveChangesAsync(token);
    }

    private async Task AddToCollectionAsync(DiffItem item, CancellationToken token)
    {
        await using var db = _dbFactory();
        db.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.TrackAll;
        db.ChangeTracker.AutoDetectChangesEnabled = true;

        var target = await _getDbValue(db, item.Target!)
                     ?? throw new InvalidOperationException(
                         $"Entity of type '{item.Target!.GetType().Name}' could not be resolved by the db-value resolver. " +
                         "Ensure the entity exists in the database and that the resolver is configured correctly.");

        var collectionEntry = db.Entry(target).Collection(item.Property!.Name);
        // Loads the navigation's current members from the database first, so the change applies to
        // the stored set rather than to an empty one.
        await collectionEntry.LoadAsync(token);

        // Falls back to reading the CLR property when the entry holds no collection instance.
        var collection = collectionEntry.CurrentValue
                         ?? item.Property.GetValue(target)
                         ?? throw new InvalidOperationException(
                             $"Navigation property '{item.Property.Name}' on '{target.GetType()}' is null.");

        // If Value matches a stored row, the tracked row is added; otherwise the given Value
        // object is added as it is.
        var resolved = await _getDbValue(db, item.Value!) ?? item.Value!;

        // A list goes through IList.Add and relies on change detection at save. Other collection
        // types, such as a HashSet, use their reflected Add and then have the relationship wired
        // explicitly.
        if (collection is IList list)
        {
            list.Add(resolved);
        }
        else
        {
            var addMethod = collection.GetType().GetMethod("Add")
                            ?? throw new InvalidOperationException(
                                $"Navigation property '{item.Property.Name}' on '{target.GetType()}' does not expose an Add method.");

            addMethod.Invoke(collection, [resolved]);
            EnsureRelationshipTracked(db, target, resolved, item.Property.Name, true);
        }

        await db.SaveChangesAsync(token);
    }

    private async Task RemoveFromCollectionAsync(DiffItem item, CancellationToken token)
    {
        await using var db = _dbFactory();
        db.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.TrackAll;
        db.ChangeTracker.AutoDetectChangesEnabled = true;

        var target = await _getDbValue(db, item.Target!)
                     ?? throw new InvalidOperationException(
                         $"Entity of type '{item.Target!.GetType().Name}' could not be resolved by the db-value resolver. " +
                         "Ensure the entity exists in the database and that the resolver is configured correctly.");

        var collectionEntry = db.Entry(target).Collection(item.Property!.Name);
        await collectionEntry.LoadAsync(token);

        var collection = collectionEntry.CurrentValue
                         ?? item.Property.GetValue(target)
                         ?? throw new InvalidOperationException(
                             $"Navigation property '{item.Property.Name}' on '{target.GetType()}' is null.");

        var resolved = await _getDbValue(db, item.Value!) ?? item.Value!;

        if (collection is IList list)
        {
            list.Remove(resolved);
        }
        else
        {
            var removeMethod = collection.GetType().GetMethod("Remove")
                               ?? throw new InvalidOperationException(
                                   $"Navigation property '{item.Property.Name}' on '{target.GetType()}' does not expose a Remove method.");

            removeMethod.Invoke(collection, [resolved]);
            EnsureRelationshipTracked(db, target, resolved, item.Property.Name, false);
        }

        await db.SaveChangesAsync(token);
    }

    private static void EnsureRelationshipTracked(
        DbContext db,
        object parent,
        object child,
        string navigationName,
        bool added)
    {
        // Looks up the navigation metadata. When no foreign key is found, the method falls back to
        // a full DetectChanges.
        var navigation = db.Model.FindEntityType(parent.GetType())?.FindNavigation(navigationName);
        var foreignKey = navigation?.ForeignKey;

        if (foreignKey is null)
        {
            db.ChangeTracker.DetectChanges();
            return;
        }

        var childEntry = db.Entry(child);
        // A child the context does not yet know is tracked first: as Added when it joins the
        // collection, as Unchanged when it leaves.
        if (childEntry.State == EntityState.Detached)
        {
            if (added)
                db.Add(child);
            else
                db.Attach(child);
            childEntry = db.Entry(child);
        }

        if (added)
        {
            // Copies each principal key value into the foreign key property at the same position.
            // For example, the child's OrderId is set from the parent's Id.
            for (var i = 0; i < foreignKey.Properties.Count; i++)
                childEntry.Property(foreignKey.Properties[i].Name).CurrentValue =
                    db.Entry(parent).Property(foreignKey.PrincipalKey.Properties[i].Name).CurrentValue;

            return;
        }

        // A required relationship cannot have its key cleared, so the removed child is deleted. An
        // optional one is orphaned by setting its foreign key properties to null.
        if (foreignKey.IsRequired)
        {
            childEntry.State = EntityState.Deleted;
            return;
        }

        foreach (var property in foreignKey.Properties)
            childEntry.Property(property.Name).CurrentValue = null;
    }

    private static IQueryable<object> SetOf(DbContext db, Type clrType)
    {
        // Picks the generic, parameterless DbContext.Set<TEntity>() overload, so a set can be
        // built for a type known only at runtime.
        var setMethod = typeof(DbContext).GetMethod(nameof(DbContext.Set), 1, Type.EmptyTypes)
                        ?? throw new MissingMethodException(nameof(DbContext), nameof(DbContext.Set));

        // The cast holds for reference-type entities because IQueryable<T> is covariant.
        return (IQueryable<object>)setMethod.MakeGenericMethod(clrType).Invoke(db, null)!;
    }

    public static Func<DbContext, object, Task<object?>> CreateDefaultResolver()
    {
        return async (db, target) =>
        {
            // Uses the target's runtime type to find its model metadata and primary key.
            var entityType = db.Model.FindEntityType(target.GetType());
            var keyProps = entityType?.FindPrimaryKey()?.Properties;

            if (keyProps is null || keyProps.Count == 0)
                return await db.Set<object>().FindAsync(target);

            // Reads key values from the target's CLR properties. A key property without a
            // PropertyInfo yields null.
            var keyValues = keyProps
                .Select(p => p.PropertyInfo?.GetValue(target))
                .ToArray();

            // A single key part is matched through EF.Property, so any key property name works.
            // For example, a target with Id 7 finds the stored row whose Id is 7, or returns null
            // if there is none.
            if (keyValues.Length == 1)
            {
                var keyPropName = keyProps[0].Name;
                return await SetOf(db, target.GetType()).SingleOrDefaultAsync(
                    e => EF.Property<object>(e, keyPropName) == keyValues[0]);
            }

            // Keys with two or more parts need a custom resolver passed to the constructor.
            throw new NotSupportedException(
                $"Composite keys ({keyValues.Length} key parts) are not yet supported by the default resolver. " +
                "Provide a custom getDbValue resolver for composite key entities.");
        };
    }
}
