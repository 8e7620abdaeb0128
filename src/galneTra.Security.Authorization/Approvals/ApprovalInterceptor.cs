/*
 * Before an asynchronous EF Core save writes its changes, this gives each newly added root entity
 * that reports itself approvable a pending approval. Matching entries are collected from the
 * change tracker and an account is resolved from the event data. Entries that already carry an
 * Approval object or an ApprovalId are skipped. For the others, the approval service registers an
 * approval, and its id is written into ApprovalId so it is saved in the same batch.
 */
using galneTra.Data.Standard.Extensions;
using galneTra.Platform.Models;
using galneTra.Platform.Models.Security.Approvals;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Security;
using galneTra.Platform.Standard.Models.Security.Definition;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.Extensions.Logging;

namespace galneTra.Security.Authorization.Approvals;

/// <summary>
/// Intercepts EF Core saves so that newly added entries marked IsApprovable, which do not yet carry an
/// approval, get a pending approval registered and linked through their ApprovalId.
/// </summary>
public class ApprovalInterceptor : SaveChangesInterceptor
{
    /// <summary>
    /// Lazy, so the approval service is resolved only when an entry actually needs a new approval.
    /// </summary>
    private Lazy<IApprovalService> approvalService;
    private ILogger<ApprovalInterceptor> logger;
    private IAccount currentAccount;

    public ApprovalInterceptor(Lazy<IApprovalService> _approvals, ILogger<ApprovalInterceptor> _logger, IAccount _account = null)
    {
        approvalService = _approvals;
        logger = _logger;
        // This account may be null; it is passed to GetAccount together with the event data.
        currentAccount = _account;
    }

    public override async ValueTask<InterceptionResult<int>> SavingChangesAsync(DbContextEventData eventData, InterceptionResult<int> result, CancellationToken token = default)
    {
        try
        {
            if (eventData.Context == null)
            {
                return result;
            }

            // The entries are put into a list before the loop starts changing property values on
            // them.
            List<EntityEntry<IRootEntity>> approvableEntries = eventData.Context.ChangeTracker.Entries<IRootEntity>()
                .Where(e => e.State == EntityState.Added)
                .Where(e => e.Entity.IsApprovable())
                .ToList();

            IAccount account = eventData.GetAccount(currentAccount);
            // Without an account, no approval is registered and the save goes on unchanged.
            if (account == null)
            {
                return result;
            }

            foreach (EntityEntry<IRootEntity> entry in approvableEntries)
            {
                try
                {
                    // An attached Approval object means the link already exists, so a second
                    // approval is not created.
                    if (entry.Entity.GetPropertyValue<Approval>("Approval") != null)
                    {
                        continue;
                    }

                    long? approvalId = entry.Entity.GetPropertyValue<long?>("ApprovalId");
                    if (approvalId.IsEmpty())
                    {
                        IApprovalService approvals = approvalService.Value;
                        IRootEntity entity = entry.Entity;
                        ActionState action;
                        switch (entry.State)
                        {
                            case EntityState.Added:
                                action = ActionState.Create;
                                break;
                            case EntityState.Modified:
                                action = ActionState.Update;
                                break;
                            case EntityState.Deleted:
                                action = ActionState.Delete;
                                break;
                            default:
                                action = ActionState.None;
                                break;
                        }

                        Id approvalRef = await approvals.Add(entity, action, token).Throw<Id>();
                        approvalId = (long?)approvalRef;
                        // Writing through entry.Property lets the change tracker record the new
                        // ApprovalId before the insert runs.
                        entry.Property("ApprovalId").CurrentValue = approvalId;
                    }
                }
                catch (Exception ex)
                {
                    logger.LogError(ex, ex.Message);
                    // Rethrowing makes the failure abort the whole save, so no entry is stored
                    // without its approval.
                    throw;
                }
            }
        }
        catch (Exception ex)
        {
            logger.LogError(ex, ex.Message);
            throw;
        }

        return result;
    }
}
