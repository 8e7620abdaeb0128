/*
 * Loads the approval with its approvers and operation, then resolves the signed-in account's staff
 * record at the approval's school. Each lookup that fails returns a not-found result, which stops
 * the remaining steps. Nothing changes until the permission check has run.
 */
using galneTra.Data.Standard.Extensions;
using galneTra.Platform.Extensions;
using galneTra.Platform.Models.Security;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Security.Authorization.Definition;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Tasks;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Security.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Security.Auditing;

public class ApprovalService(Factory factory) : BaseAPI(factory)
{
    private readonly Lazy<IRepository<Platform.Models.Security.Authorization.Approval>> _repository = new(factory.New<IRepository<Platform.Models.Security.Authorization.Approval>>());
    private readonly Lazy<AuthzService> _authz = new(factory.New<AuthzService>());

    public async Task<IActionResult> ApproveAsync(IApprovable approvable, CancellationToken token)
    {
        long accountId = _factory.New<Platform.Models.Security.Identity.Definition.IAccount>().Id;
        long id = approvable.Approval.Id;
        var approval = await _repository.Value.Of<Platform.Models.Security.Authorization.Approval>(true)
        .Include(e => e.Approvers)
        .Include(e => e.Operation)
        .FirstOrDefaultAsync(id, token);
        if (approval is null) 
            return NotFound<Platform.Models.Security.Authorization.Approval>(id);
        var staff = await _repository.Value.Of<Platform.Models.Hr.Staff>(true)
        .FirstOrDefaultAsync(e => e.AccountId == accountId && e.SchoolId == approval.SchoolId, token);
        if (staff is null) 
            return NotFound<Platform.Models.Hr.Staff>(accountId);
        // A repeat approval by the same staff member returns success early, skipping the
        // permission check and the operation update.
        if (approval.Approvers.Any(e => e.Id == staff.Id)) 
            return Ok();
        // Checked against the request's kind and the operation's current action, before the
        // approver is added or the operation is changed.
        await _authz.Value.Ensure(approval.SchoolId, approvable.Kind(), approval.Operation.Action, token);
        approval.Approvers.Add(staff);
        // Updates the operation by its id, setting action and state together in one save.
        await _repository.Value.Of<Platform.Models.Communication.Operation>(true)
        .Update(approval.Operation.Id)
        .Set(e => e.Action, Platform.Standard.Models.Processing.EntityAction.FULL)
        .Set(e => e.State, Platform.Standard.Models.Processing.ActionState.AUTHORIZED)
        .SaveAsync(token);
        return Ok();
    }
}
