/*
 * Stamps audit data onto each tracked IRootEntity that is being added, modified or deleted, just
 * before Entity Framework Core saves it. The async saving hook resolves the account once, then for
 * each entry fills in the editor. Depending on the entry's state, it also sets edit and creation
 * times, the creator, an owning account id and a linked operation record. The synchronous hooks
 * call the async ones and block on them, so both save paths share one implementation. When a save
 * fails, the first failing entry is written to standard error.
 */
using galneTra.Data.Standard.Extensions;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Security;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Diagnostics;
using System.Net;
using Lang = galneTra.Platform.Standard.Lang;

namespace galneTra.Data.Standard
{
    public class RootEntityInterceptor : SaveChangesInterceptor
    {
        /// <summary>
        /// May be null. It is passed to GetAccount and is also read directly when AccountId is set.
        /// </summary>
        private readonly IAccount? _account;

        public RootEntityInterceptor(IAccount? account=default)
        {
            _account = account;
        }
        public override async ValueTask<InterceptionResult<int>> SavingChangesAsync(DbContextEventData eventData, InterceptionResult<int> result, CancellationToken token = default)
        {
            if (eventData.Context is null)
            {
                return result;
            }

            // ToList takes a fixed snapshot of the entries before the loop changes anything.
            var modifiedEntries = eventData.Context.ChangeTracker.Entries<IRootEntity>()
                .Where(e => e.State == EntityState.Added || e.State == EntityState.Modified || e.State == EntityState.Deleted).ToList();

            var account = eventData.GetAccount(_account);

            foreach (var entry in modifiedEntries)
            {
                IRootEntity rootEntity = entry.Entity;
                // The clock is read once per entry, so entries in one save can get slightly
                // different times.
                var now = DateTimeOffset.UtcNow;

                // When an account id is resolved, an existing EditedBy is kept and only an empty
                // one gets the current id.
                if (account?.Id != default)
                {
                    if (rootEntity.EditedBy.IsEmpty())
                    {
                        rootEntity.EditedBy = account.Id;
                    }
                }
                else if (account?.Id == default && (rootEntity.EditedBy.IsEmpty() || rootEntity.CreatedBy.IsEmpty()))
                {
                    // Without an account id, the save goes on only if the entity already has both
                    // EditedBy and CreatedBy; otherwise it fails with Unauthorized.
                    System.Diagnostics.Debugger.Break();
                    throw new Error(Lang.Failed_to_resolve_user_context_)
                    {
                        Status = HttpStatusCode.Unauthorized
                    };
                }

                // Deleted entries get only the editor handling above, because no case below
                // matches them.
                switch(entry.State)
                {
                    case EntityState.Modified:
                        rootEntity.EditedOn = now;
                        // EditedOn is flagged as modified so the new time is written in the
                        // UPDATE.
                        entry.Property(nameof(IRootEntity.EditedOn)).IsModified = true;
                        if(rootEntity.DeletedBy.NotEmpty())
                        {
                            rootEntity.DeletedBy = rootEntity.DeletedBy.IsEmpty() ? account?.Id : rootEntity.DeletedBy;
                        }
                        break;
                    case EntityState.Added:
                        // AccountId is filled only when it is empty and the injected account
                        // reports authenticated. It then takes the resolved id, or 0 when none is
                        // resolved.
                        if (rootEntity is IHaveAccount accHaving && accHaving.AccountId.IsEmpty())
                        {
                            accHaving.AccountId = accHaving.AccountId.IsEmpty() && _account?.IsAuthenticated is true ? (account?.Id ?? 0) : accHaving.AccountId;
                        }
                        // An operation is made only when OperationId is empty and Operation is
                        // unset. The new operation is stored on Operation, records a completed
                        // Add, and is credited to CreatedBy, else the account id, else 0.
                        if (rootEntity is IHaveOperation haveOperation && haveOperation.OperationId.IsEmpty())
                        {
                            var operation = haveOperation.Operation ?? (haveOperation.Operation = await rootEntity.MakeOperation(EntityAction.Add, ActionState.Completed,
                                (rootEntity.CreatedBy.IsEmpty() ? account?.Id : rootEntity.CreatedBy) ?? 0, name: null, stepName: null, maxSteps: null, step: null, dbContext: eventData.Context, token: token));
                        }
                        rootEntity.EditedOn = now;
                        // A preset CreatedOn is kept while EditedOn becomes now; an empty
                        // CreatedOn also becomes now, so the two times match.
                        rootEntity.CreatedOn = rootEntity.CreatedOn.IsEmpty() ? now : rootEntity.CreatedOn;
                        // Falls back to the account id, then to 0 when neither is set.
                        rootEntity.CreatedBy = (rootEntity.CreatedBy.IsEmpty() ? account?.Id : rootEntity.CreatedBy) ?? 0;
                        break;
                } 
            }

            return result;
        }

        public override InterceptionResult<int> SavingChanges(DbContextEventData eventData, InterceptionResult<int> result)
        {
            // Blocks until the async logic finishes, then returns the incoming result unchanged.
            SavingChangesAsync(eventData, result).AsTask().GetAwaiter().GetResult();
            return result;
        }
        public override async void SaveChangesFailed(DbContextErrorEventData eventData)
        {
            await SaveChangesFailedAsync(eventData);
        }

        public override int SavedChanges(SaveChangesCompletedEventData eventData, int result) 
        { 
            // Waits on the base async hook and returns the row count as it was received.
            SavedChangesAsync(eventData, result).AsTask().Wait();
            return result;
        }

        public override Task SaveChangesFailedAsync(DbContextErrorEventData eventData, CancellationToken cancellationToken = default)
        {
            // Only a DbUpdateException carries entries; for any other exception, null is written.
            Console.Error.WriteLine((eventData.Exception as DbUpdateException)?.Entries.FirstOrDefault());
            return base.SaveChangesFailedAsync(eventData, cancellationToken);
        }
    }
}
