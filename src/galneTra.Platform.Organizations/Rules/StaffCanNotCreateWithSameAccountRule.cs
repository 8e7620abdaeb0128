using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Entities.Rules;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Security.Definition;

namespace galneTra.Platform.Organizations.Rules;

/// <summary>
/// Represents a rule that prevents creation of staffs 
/// who has same accounts in same organization
/// </summary>
[Display(Name = nameof(StaffCanNotCreateWithSameAccountRule),
    Description = nameof(Lang.Prevents_creation_of_staff_with_duplicate_accounts_in_same_organization),
    ResourceType = typeof(Lang))]
public class StaffCanNotCreateWithSameAccountRule : BaseRule<Staff>
{
    private readonly IApprovalService _approvals;
    private readonly IRepository<Staff> _repository;

    /// <summary>
    /// Initializes a new instance of the <see cref="StaffCanNotCreateWithSameAccountRule"/> class
    /// </summary>
    /// <param name="approvals">Instance of approvals service to be injected</param>
    /// <param name="repository">Instance of data store repository</param>
    public StaffCanNotCreateWithSameAccountRule(IApprovalService approvals,
        IRepository<Staff> repository)
    {
        this._approvals = approvals;
        this._repository = repository;
    }

    /// <inheritdoc/>
    public override string Number => nameof(StaffCanNotCreateWithSameAccountRule);

    /// <summary>
    /// Validates that a staff can be created without having same account in same organization
    /// </summary>
    /// <param name="entity">Instance of entity to be validated</param>
    /// <param name="entryId">Optional identifier of existing entry being updated</param>
    /// <param name="token">Task cancellation token</param>
    public override async Task<IActionResult> ValidateAsync(Staff entity,
        long? entryId, CancellationToken token)
    {
        if (entryId.HasValue)
        {
            // Skip validation for updates
            return Error.Ok;
        }

        // Query filters are ignored so soft-deleted staff entries also count; without this a
        // deleted entry would be invisible and the re-add path below could never run.
        var exists = await _repository.Of<Staff>(true)
            .IgnoreQueryFilters()
            .AnyAsync(e => e.AccountId == entity.AccountId && 
                e.OrganizationId == entity.OrganizationId, token);

        if (exists)
        {
            // The same predicate is re-run to load the row with its approval; FirstAsync is safe
            // here only because the existence check just succeeded, and a concurrent delete could
            // still make it throw.
            var item = await _repository.Of<Staff>(true)
                .IgnoreQueryFilters()
                .Include(e => e.Approval)
                .FirstAsync(e => e.AccountId == entity.AccountId && 
                    e.OrganizationId == entity.OrganizationId, token);

            // A deleted entry is not a hard duplicate: the new staff is routed through approval
            // with add, update and submit states, and success returns Created instead of saving
            // directly.
            if (item.DeletedOn.HasValue)
            {
                var approval = await this._approvals.Add(entity, ActionState.None
                        | ActionState.Add
                        | ActionState.Update
                        | ActionState.Submit, token);

                // If the approval call fails, control falls through to the duplicate error, so the
                // caller sees "already a staff" even for a deleted entry.
                if (approval.IsOk())
                {
                    return new CreatedResult();
                }
            }

            // The organization is read with filters ignored so its name is found even if it was
            // soft-deleted; the message uses the stored entry's name, not the incoming one.
            var msg = string.Format(Lang.Add__0__is_already_a_staff_of__1_, item.FullName,
                (await _repository.Of<Organization>(true)
                    .IgnoreQueryFilters()
                    .FirstAsync(e => e.Id == item.OrganizationId, token)).Name);
            return new Error(msg);
        }

        return Error.Ok;
    }
}
