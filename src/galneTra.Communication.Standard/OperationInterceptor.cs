/*
 * Publishes saved Operation rows to the hub. Before a save it records which tracked operations are
 * unchanged, and after the save it pushes one OperationArg for each other tracked operation,
 * latest EditedOn first.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Entities = galneTra.Platform.Standard.Models.Entities;
using Operation = galneTra.Platform.Models.Communication.Operation;

namespace galneTra.Communication.Standard;

using Entry = EntityEntry<Operation>;

public class OperationInterceptor(OperationHub operations) : SaveChangesInterceptor
{
    /// <summary>
    /// Operations the context tracked unchanged when the save began: the save writes none of them.
    /// </summary>
    private HashSet<object> _unchanged = [];

    public override ValueTask<InterceptionResult<int>> SavingChangesAsync(DbContextEventData eventData,
        InterceptionResult<int> result, CancellationToken token = new())
    {
        // The snapshot is taken before saving because a successful save marks written entries
        // Unchanged as well. Reference equality keeps apart entities whose Equals is overridden.
        _unchanged = eventData.Context?.ChangeTracker.Entries<Operation>().Where(e => e.State == EntityState.Unchanged)
                         .Select(e => (object)e.Entity).ToHashSet(ReferenceEqualityComparer.Instance) ?? [];
        return ValueTask.FromResult(result);
    }

    public override async ValueTask<int> SavedChangesAsync(SaveChangesCompletedEventData eventData, int result,
        CancellationToken token = new())
    {
        if (eventData.Context == null)
        {
            return result;
        }

        foreach (var entry in eventData.Context.ChangeTracker.Entries<Operation>().Where(e => !_unchanged.Contains(e.Entity))
                     .OrderByDescending(e => e.Entity.EditedOn).ToList())
        {
            // The entity kind is cast from the string "Operation", and subscribers get the row's
            // Id as EntityId along with its Action.
            operations.Push(new OperationArg
            {
                Entity = (Entities.EntityKind)"Operation",
                EntityId = entry.Entity.Id,
                Action = entry.Entity.Action,
            });
        }

        return result;
    }
}
