/*
 * Declares a notification contract for root entities. Each lifecycle event (created, edited,
 * deleted, cancelled, approved) comes as a pair of overloads, one naming target accounts and one
 * without, and both return an action result. StartAsync opens an operation context on which
 * progress steps are reported before it ends with Complete or Cancel. Listen and Enumerate form
 * the receiving side, and Enumerate yields action models for a single account.
 */
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.ViewModels.Communication;
using galneTra.Platform.ViewModels.Communication.Notifications;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Communication.Standard;

    public interface INotificationService
    {
        /// <summary>
        /// The returned context is async-disposable, so callers can scope it with await using while
        /// reporting steps.
        /// </summary>
        Task<IOperationContext> StartAsync(
            IRootEntity rootEntity,
            long[] accountIds,
            string name,
            int? maxSteps,
            CancellationToken token);

        Task<IActionResult> Created(IRootEntity rootEntity, long[] accountIds, CancellationToken token);
        Task<IActionResult> Created(IRootEntity rootEntity, CancellationToken token);
        Task<IActionResult> Edited(IRootEntity rootEntity, long[] accountIds, CancellationToken token);
        Task<IActionResult> Edited(IRootEntity rootEntity, CancellationToken token);
        Task<IActionResult> Deleted(IRootEntity rootEntity, long[] accountIds, CancellationToken token);
        Task<IActionResult> Deleted(IRootEntity rootEntity, CancellationToken token);
        Task<IActionResult> Cancelled(IRootEntity rootEntity, long[] accountIds, CancellationToken token);
        Task<IActionResult> Cancelled(IRootEntity rootEntity, CancellationToken token);
        Task<IActionResult> Approved(IRootEntity rootEntity, long[] accountIds, CancellationToken token);
        Task<IActionResult> Approved(IRootEntity rootEntity, CancellationToken token);

        Task Listen(CancellationToken token);
        /// <summary>
        /// Yields action models as an async sequence, so callers consume it with await foreach.
        /// </summary>
        IAsyncEnumerable<ActionModel> Enumerate(long accountId, CancellationToken token);
    }

    public interface IOperationContext : IAsyncDisposable
    {
        /// <summary>
        /// Reports another step done.
        /// </summary>
        void Step(string stepName, int? step = null);

        /// <summary>
        /// Call when the operation is cancelled.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Call when the operation is done successfully.
        /// </summary>
        void Complete();
    }
