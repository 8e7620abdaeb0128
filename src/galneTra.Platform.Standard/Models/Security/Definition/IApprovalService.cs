/*
 * Declares approval operations: submitting entities for approval, deleting, reminding, updating,
 * approving and rejecting approvals by id, and checking an entity's approval status.
 */
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;

using Microsoft.AspNetCore.Mvc;

namespace galneTra.Platform.Standard.Models.Security.Definition;

public interface IApprovalService
{
    /// <summary>
    /// Default implementation forwards to the overload below with no organization id, so
    /// implementers only write that overload.
    /// </summary>
    public Task<IActionResult> Add<TEntity>(
        TEntity entity,
        ActionState state,
        CancellationToken token)
    where TEntity : class, IRootEntity =>
        Add(null, entity, state, token);

    Task<IActionResult> Add<TEntity>(
            long? organizationId,
            TEntity entity,
            ActionState state,
            CancellationToken token)
        where TEntity : class, IRootEntity;

    Task<IActionResult> Delete(
        long? id,
        CancellationToken token);

    Task<IActionResult> Remind(
        long? id,
        CancellationToken token);

    Task<IActionResult> Update(
        long? id,
        ActionState state,
        string? message,
        CancellationToken token);

    Task<IActionResult> Approve(
        long? id,
        CancellationToken token);

    Task<IActionResult> Reject(
        long? id,
        string? message,
        CancellationToken token);

    /// <summary>
    /// IsApproved and NotApproved are separate members, so an implementation decides for itself how
    /// they relate.
    /// </summary>
    Task<bool> IsApproved(
        IRootEntity entity,
        CancellationToken token);

    Task<bool> NotApproved(
        IRootEntity entity,
        CancellationToken token);
}
