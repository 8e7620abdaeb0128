/*
 * Runs before each asynchronous save of the context and gives every newly added entity that
 * implements IHaveNotification a new Notification when it has none. Entities that already carry a
 * notification keep it.
 */
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace galneTra.Communication.Notifications;

public class NotificationInterceptor : SaveChangesInterceptor
{
    public override ValueTask<InterceptionResult<int>> SavingChangesAsync
	(DbContextEventData eventData, InterceptionResult<int> result, CancellationToken token = default)
    {
	var context = eventData.Context;
	// With no context the whole chain is null and falls back to an empty array, so the loop does
	// nothing.
	var entries = context?.ChangeTracker.Entries<IHaveId>()
		      .Where(e => e.State == EntityState.Added)
		      .Where(e => e.Entity is IHaveNotification)
		      ?? Array.Empty<EntityEntry<IHaveId>>();

	foreach (var e in entries)
	{
	    var model   = (IHaveNotification)e.Entity;
	    model.Notification ??= new Notification();
	}
        
	// The incoming result is returned unchanged, so the save goes ahead as normal.
	return ValueTask.FromResult<InterceptionResult<int>>(result);
    }
}
