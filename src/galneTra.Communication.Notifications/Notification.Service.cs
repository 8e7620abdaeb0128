/*
 * Records operations on root entities with their notifications and delivers those notifications to
 * live per-account streams. Notify saves an Operation with one notification per given account, or
 * a single account-less placeholder. StartAsync records a multi-step operation and returns a
 * context; progress, completion and cancellation for that id become queued database updates.
 * Listen reacts to operation events on the shared hub by queueing pushes of pending notifications.
 * Placeholders are expanded into per-account notifications, and each per-account notification is
 * announced on the hub, where Enumerate streams it to that account and stamps it as pushed.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using AutoMapper;

using galneTra.Communication.Standard;
using galneTra.Data.Standard;
using galneTra.Data.Standard.Extensions;
using galneTra.Platform.API;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Standard.Constructs.Async;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Telemetry;
using galneTra.Platform.ViewModels.Communication.Notifications;
using galneTra.Security.Authorization.Authz;

using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

using static galneTra.Platform.Standard.Lang;

using ActionState = galneTra.Platform.Standard.Models.Processing.ActionState;

namespace galneTra.Communication.Notifications;

/// <summary>
/// Most database work runs as jobs on the task queue, which resolves the services named in each
/// Enqueue call's type arguments and passes them to the delegate. Jobs cast the resolved
/// INotificationService to NotificationService to reach private members. The hub carries
/// OperationArg events both ways: operation events come in through Listen, and notification events
/// go out to Enumerate subscribers.
/// </summary>
public class NotificationService : BaseAPI<Platform.Models.Communication.Notification, NotificationService>, INotificationService
{
    /// <summary>
    /// Push publishes an OperationArg to the hub, and On registers a filtered handler; the
    /// async-disposable subscription On returns is disposed here to stop receiving.
    /// </summary>
    private readonly OperationHub _hub;
    private readonly Platform.Standard.Models.Definition.Jobs.ITaskQueue _taskQueue;
    private readonly AsyncLock _asyncLock = new();

    public NotificationService(Platform.Standard.Constructs.Types.Factory factory, Platform.Standard.Models.Definition.Jobs.ITaskQueue taskQueue,
                               OperationHub hub) : base(factory)
    {
        _taskQueue = taskQueue;
        _hub = hub;
    }

    /// <summary>
    /// The acting account is the signed-in account, or the entity's creator when no one is signed
    /// in, and it is stamped as creator and editor of each notification. An empty accountIds gives
    /// one notification with no AccountId, a placeholder that Push later expands; ids [7, 9]
    /// instead give two notifications, one per account. The operation and its notifications are
    /// saved by one AddAsync. A failed save returns its own result, and success returns OkAt
    /// carrying the new operation id.
    /// </summary>
    private async Task<IActionResult> Notify(IRootEntity rootEntity,
                                             EntityAction action,
                                             ActionState state,
                                             long[] accountIds,
                                             string? name = default,
                                             string? stepName = default,
                                             int? maxSteps = default,
                                             int? step = default,
                                             CancellationToken token = default)
    {
        var accountId = _account.IsAuthenticated ? _account.Id : rootEntity.CreatedBy;

        var operation = await rootEntity.MakeOperation(action, state, accountId, name, stepName, maxSteps, step, _repository.Db(), token);
        
        operation.Notifications = !accountIds.Any()
                                ? [
                                    new Notification
                                    {
                                        CreatedBy = accountId,
                                        EditedBy = accountId
                                    }
                                ]
                                : accountIds.Select(e => new Notification
                                {
                                    AccountId = e,
                                    CreatedBy = accountId,
                                    EditedBy = accountId
                                }).ToObservableHashSet();

        var result = await _repository.Of<Platform.Models.Communication.Operation>(true).AddAsync(operation, token);

        if (result.IsFailure())
        {
            return result;
        }
        
        return OkAt(operation.Id);
    }

    /// <summary>
    /// Each pair of overloads below maps a lifecycle event to an action and final state for Notify;
    /// the overload without accountIds records a placeholder notification instead of per-account
    /// ones.
    /// </summary>
    public async Task<IActionResult> Created(IRootEntity rootEntity, long[] accountIds, CancellationToken token)
    {
        return await Notify(rootEntity, EntityAction.Add, ActionState.Succeeded,
                            accountIds, token: token);
    }

    public async Task<IActionResult> Created(IRootEntity rootEntity, CancellationToken token)
    {
        return await Notify(rootEntity, EntityAction.Add, ActionState.Succeeded,
                            [], token: token);
    }

    public async Task<IActionResult> Edited(IRootEntity rootEntity, long[] accountIds, CancellationToken token)
    {
        return await Notify(rootEntity, EntityAction.Update, ActionState.Succeeded,
                            accountIds, token: token);
    }

    public async Task<IActionResult> Edited(IRootEntity rootEntity, CancellationToken token)
    {
        return await Notify(rootEntity, EntityAction.Update, ActionState.Succeeded,
                            [], token: token);
    }

    public async Task<IActionResult> Deleted(IRootEntity rootEntity, long[] accountIds, CancellationToken token)
    {
        return await Notify(rootEntity, EntityAction.Delete, ActionState.Succeeded,
                            accountIds, token: token);
    }

    /// <summary>
    /// A null entity records nothing and still returns Ok.
    /// </summary>
    public async Task<IActionResult> Deleted(IRootEntity? rootEntity, CancellationToken token)
    {
        if (rootEntity is null)
        {
            return Ok;
        }

        return await Notify(rootEntity, EntityAction.Delete, ActionState.Succeeded,
                            [], token: token);
    }

    /// <summary>
    /// Cancellation is recorded with ActionState.Failed, unlike the other events, which record
    /// Succeeded.
    /// </summary>
    public async Task<IActionResult> Cancelled(IRootEntity rootEntity, long[] accountIds, CancellationToken token)
    {
        return await Notify(rootEntity, EntityAction.Cancel, ActionState.Failed,
                            accountIds, token: token);
    }

    public async Task<IActionResult> Cancelled(IRootEntity rootEntity, CancellationToken token)
    {
        return await Notify(rootEntity, EntityAction.Cancel, ActionState.Failed,
                            [], token: token);
    }

    public async Task<IActionResult> Approved(IRootEntity rootEntity, long[] accountIds, CancellationToken token)
    {
        return await Notify(rootEntity, EntityAction.Approve, ActionState.Succeeded,
                            accountIds, token: token);
    }

    public async Task<IActionResult> Approved(IRootEntity rootEntity, CancellationToken token)
    {
        return await Notify(rootEntity, EntityAction.Approve, ActionState.Succeeded,
                            [], token: token);
    }

    /// <summary>
    /// Records the operation as Open and Started at step 1 with the Initialization step name. The
    /// OperationContext receives this service and the id, the same id that ReportProgress,
    /// CompleteOperation and CancelOperation take.
    /// </summary>
    public async Task<IOperationContext> StartAsync(IRootEntity rootEntity, 
                                                    long[] accountIds, 
                                                    string name,
                                                    int? maxSteps,
                                                    CancellationToken token)
    {
        // The result of Notify carries the new operation id from OkAt. A failed insert returns
        // that failure result instead, which ends the call with an exception.
        var result = await Notify(rootEntity, EntityAction.Open, ActionState.Started,
                                  accountIds, name, Initialization, maxSteps, step: 1, token);
        if (result.IsFailure())
        {
            throw new InvalidOperationException("The operation could not be recorded.");
        }

        var operationId = result.As<long>();
        return new OperationContext(this, operationId);
    }

    /// <summary>
    /// Returns at once; the update runs later as a queued job. Without an explicit step, the next
    /// number comes from the stored row: a stored step of 3 becomes 4, and an unset step becomes 1.
    /// The step name is written as given, including null.
    /// </summary>
    internal void ReportProgress(long operationId, 
                                 string? stepName, 
                                 int? step = default)
    {
        _taskQueue.Enqueue<Repository<Operation>>(async (repository, cancellationToken) =>
        {
            var nextStep = step ?? await repository.Where(e => e.Id == operationId)
                                                .Select(e => e.Step == default ? 1 : e.Step + 1)
                                                .FirstAsync(cancellationToken);
            await repository.Of<Operation>(true)
                            .Update(operationId)
                            .Set(e => e.StepName, stepName)
                            .Set(e => e.Step, nextStep)
                            .SaveAsync(cancellationToken);
        });
    }

    /// <summary>
    /// Marks the operation Succeeded and raises MaxSteps to at least the last reached step, with
    /// unset values counted as 0. So MaxSteps 5 with Step 3 stays 5, and an unset MaxSteps with
    /// Step 4 becomes 4. FirstAsync makes the job fail if no row has this id.
    /// </summary>
    internal void CompleteOperation(long operationId)
    {
        _taskQueue.Enqueue<Repository<Operation>>(async (repository, cancellationToken) =>
        {
            var operation = await repository.Of<Operation>(true)
                            .Where(e => e.Id == operationId)
                            .Select(e => new
                            {
                                e.Id,
                                e.Step,
                                e.MaxSteps
                            })
                            .FirstAsync(cancellationToken);

            await repository.Of<Operation>(true)
                            .Update(operation.Id)
                            .Set(e => e.State, ActionState.Succeeded)
                            .Set(e => e.MaxSteps, Math.Max(operation.MaxSteps ?? 0, operation.Step ?? 0))
                            .SaveAsync(cancellationToken);
        });
    }

    /// <summary>
    /// Same step adjustment as CompleteOperation, but the final state is Failed.
    /// </summary>
    internal void CancelOperation(long operationId)
    {
        _taskQueue.Enqueue<Repository<Operation>>(async (repository, cancellationToken) =>
        {
            var operation = await repository.Of<Operation>(true)
                                            .Where(e => e.Id == operationId)
                                            .Select(e => new
                                            {
                                                e.Id,
                                                e.Step,
                                                e.MaxSteps
                                            })
                                            .FirstAsync(cancellationToken);

            await repository.Of<Operation>(true)
                            .Update(operation.Id)
                            .Set(e => e.State, ActionState.Failed)
                            .Set(e => e.MaxSteps, Math.Max(operation.MaxSteps ?? 0, operation.Step ?? 0))
                            .SaveAsync(cancellationToken);
        });
    }

    /// <summary>
    /// Handles hub events such as those Listen subscribes to. Dispatch happens inside a queued job,
    /// so the hub callback itself does no work. A Notification event pushes that one notification
    /// by id. An Operation event queues a push of all pending notifications of that operation.
    /// Events with an empty id, and other entity kinds, are ignored.
    /// </summary>
    private void Push(OperationArg operationArg)
    {
        _taskQueue.Enqueue<INotificationService>((notifications, token) =>
        {
            if (operationArg.EntityId.IsEmpty())
            {
                return Task.CompletedTask;
            }

            switch ((string)operationArg.Entity)
            {
                case "Notification":
                    ((NotificationService)notifications).Push(operationArg.EntityId, token);
                    break;
                case "Operation":
                    ((NotificationService)notifications).Push(operationArg.EntityId);
                    break;
            }

            return Task.CompletedTask;
        });
    }

    private void Push(Operation operation, long? accountId, CancellationToken token)
    {
        Push(operation.Id, accountId, token);
    }

    /// <summary>
    /// Both ids must be non-empty, or an ArgumentException is thrown before anything is queued. The
    /// event carries entity id, kind, action and state for Push(OperationArg) to dispatch by kind.
    /// </summary>
    private void Push(EntityKind entityKind, EntityAction action, ActionState state, 
                                          long entityId, long accountId)
    {
        if (entityId.IsEmpty())
        {
            throw new ArgumentException("Entity Id can not be empty.");
        }
        
        if (accountId.IsEmpty())
        {
            throw new ArgumentException("Account Id can not be empty.");
        }

        Push(new OperationArg
        {
            EntityId = entityId,
            Entity = entityKind,
            Action = action,
            State = state
        });
    }

    /// <summary>
    /// Looks up the first notification of the given operation for the given account. When none
    /// exists the result is null, which the notification overload ignores.
    /// </summary>
    private void Push(long? operationId, long? accountId, CancellationToken token)
    {
        _taskQueue.Enqueue<Repository<Notification>>(async (repository) =>
        {
            var notification = await repository.Where(e => e.OperationId == operationId &&
                                                            e.AccountId == accountId)
                                                .FirstOrDefaultAsync(token);
            await Push(notification, token);
        });
    }

    /// <summary>
    /// Selects the operation's notifications that still need delivery: those never pushed, or
    /// pushed before the operation's last edit. For example, a notification pushed at 10:00 on an
    /// operation edited at 10:05 qualifies again. Each is handed to the notification overload,
    /// which applies its own check again before delivering. The job is registered under a fixed
    /// name in the queue options.
    /// </summary>
    private void Push(long? operationId)
    {
        _taskQueue.Enqueue<INotificationService, Repository<Notification>>(async (notifications, repository, cancellationToken) =>
        {
            await foreach (var e in repository.Of<Notification>(false)
                                              .WithLazyLoading(false)
                                              .Where(e => e.OperationId == operationId &&
                                                          (e.PushedOn == default ||
                                                          (e.OperationId != default &&
                                                           e.Operation!.EditedOn > e.PushedOn)))
                                              .OrderByDescending(e => e.Operation!.EditedOn)
                                              .ToAsyncEnumerable()
                                              .WithCancellation(cancellationToken))
            {
                await ((NotificationService)notifications).Push(e, cancellationToken);
            }
        }, options =>
        {
            options.Named("NotificationServicePush");
        });
    }

    /// <summary>
    /// The hub subscription for Operation events with an id stays registered while the method waits
    /// on the token, and await using disposes it when that wait ends. Exceptions from subscribing
    /// or waiting are logged, and the method ends without rethrowing.
    /// </summary>
    [DisplayName("Process Notifications")]
    public async Task Listen(CancellationToken token)
    {
        try
        {
            await using var _ = _hub.On(e => e.Entity == (EntityKind)"Operation" &&
                                             e.EntityId.NotEmpty(),
                                        Push);

            await token;
        }
        catch (Exception exception)
        {
            _logger.Error(exception);
        }
    }
    
    /// <summary>
    /// Returns without action for null, for a cancelled token, or for a notification already pushed
    /// and still current. Current means PushedOn is set and either there is no operation, or the
    /// operation's EditedOn is not later than PushedOn. If the Operation navigation is not loaded,
    /// the lifted comparison is false, so an already pushed notification counts as current.
    /// Exceptions are logged, not rethrown.
    /// </summary>
    private async Task Push(Platform.Models.Communication.Notification? notification, CancellationToken token)
    {
        try
        {
            if (notification is null || notification.PushedOn is { } && 
                                        (notification.OperationId is null || 
                                         !(notification.Operation?.EditedOn > notification.PushedOn)) ||
                                        token.IsCancellationRequested)
            {
                return;
            }

            // A notification with no account is a placeholder from Notify. A queued job expands it
            // into one notification per account allowed to read the operation's entity kind within
            // the entity's organization. The placeholder stays unpushed when the entity has no
            // organization or no account qualifies.
            if (notification.AccountId.IsEmpty())
            {
                _taskQueue.Enqueue<INotificationService, AuthzService, Repository<Notification>>(
                    async (notifications, authz, repository, cancellationToken) =>
                    {
                        // This job runs later than the check above. The placeholder may have been
                        // expanded in the meantime, so the stored PushedOn is checked again to avoid
                        // creating duplicate recipients.
                        if (await repository.Where(e => e.Id == notification!.Id && e.PushedOn != default)
                                            .AnyAsync(cancellationToken))
                        {
                            return;
                        }

                        var operation = await repository.Of<Operation>(true).FirstAsync(notification!.OperationId, cancellationToken);

                        if (operation.EntityId.IsEmpty())
                        {
                            ((NotificationService)notifications)._logger.LogWarning("Operation {OperationId} has no EntityId. Skipping notification.", operation.Id);
                            return;
                        }

                        var db = repository.Db();
                        var rootEntity = await operation.GetEntity(db, cancellationToken);
                        var organizationId = await db.GetOrganizationId(rootEntity, cancellationToken);

                        if (organizationId.IsEmpty())
                        {
                            return;
                        }

                        // Permissions are checked against the entity kind stored on the operation,
                        // scoped to the organization found for the loaded root entity.
                        var accountIds = await authz.Accounts(organizationId, operation.Entity, EntityAction.Read, cancellationToken)
                                                    .ToListAsync(cancellationToken);

                        if (!accountIds.Any())
                        {
                            return;
                        }

                        // Each new notification takes its creator and editor from the operation,
                        // not from the placeholder.
                        List<Platform.Models.Communication.Notification> newNotifications = accountIds.Select(e => new Platform.Models.Communication.Notification
                        {
                            AccountId = e,
                            OperationId = operation.Id,
                            CreatedBy = operation.CreatedBy,
                            EditedBy = operation.EditedBy
                        }).ToList();

                        // Throw turns a failed insert into an exception, so the placeholder is
                        // marked pushed only after the new rows are saved.
                        await repository.AddAsync(newNotifications, cancellationToken).Throw();

                        OnPushed(notification!);

                        foreach (var newNotification in newNotifications)
                        {
                            await repository.Db()
                                            .Entry(newNotification)
                                            .Reference(e => e.Operation)
                                            .LoadAsync(cancellationToken);

                            ((NotificationService)notifications).Push(newNotification, cancellationToken);
                        }
                    });

                return;
            }

            // For a notification with an account, delivery here is only an announcement on the
            // hub. PushedOn is written later by Enumerate's handler, once the notification reaches
            // a stream subscribed for that account.
            _hub.Push(new OperationArg
            {
                Entity = "Notification",
                EntityId = notification!.Id,
                AccountId = notification.AccountId
            });
        }
        catch (Exception exception)
        {
            _logger.Error(exception);
        }
    }

    /// <summary>
    /// Runs as a queued job, so the stamp lands after the caller moves on. PushedOn is set to the
    /// current UTC time and ReadOn is cleared, so a re-delivered notification shows as unread
    /// again. It is not selected for delivery again until its operation is edited after this stamp.
    /// </summary>
    private void OnPushed(Platform.Models.Communication.Notification notification)
    {
        _taskQueue.Enqueue<Repository<Platform.Models.Communication.Notification>>(async (repository, cancellationToken) =>
        {
            repository.Clear();
            await repository.Update(notification!.Id)
                            .Set(e => e.PushedOn, DateTimeOffset.UtcNow)
                            .Set(e => e.ReadOn, default(DateTimeOffset?))
                            .SaveAsync(cancellationToken);
        });
    }

    /// <summary>
    /// Returns void, so the dispatch job cannot await it. The try/catch keeps any exception from
    /// escaping, since an async void method has no task to carry it. An id with no row yields null,
    /// which the next overload ignores.
    /// </summary>
    private async void Push(long? notificationId, CancellationToken token)
    {
        try
        {
            var notification = await _repository.FirstOrDefaultAsync(notificationId, token);
            await Push(notification, token);
        }
        catch (Exception exception)
        {
            _logger.Error(exception);
        }
    }

    /// <summary>
    /// Streams notifications for one account as they are announced on the hub. The hub handler
    /// loads each announced notification, maps it to an ActionModel, adds it to a
    /// BlockingCollection and stamps it as pushed, while the loop takes items out and yields them.
    /// Take blocks the calling thread until an item arrives or the token is cancelled.
    /// </summary>
    public async IAsyncEnumerable<ActionModel> Enumerate(long accountId, [EnumeratorCancellation] CancellationToken token)
    {
        var blockingCollection = new BlockingCollection<ActionModel>();
        var subscription = _hub.On(e => e.Entity == (EntityKind)"Notification" &&
                                        e.AccountId == accountId &&
                                        e.EntityId.NotEmpty(),
                                   async e =>
                                   {
                                       try
                                       {
                                           var notification = await _repository.Of<Platform.Models.Communication.Notification>(true)
                                                                               .FirstAsync(e.EntityId, token);
                                           blockingCollection.Add(_mapper.Map<ActionModel>(notification), token);
                                           // The stamp is queued only after the model is in the
                                           // collection, so a notification that fails to load or
                                           // map stays unpushed.
                                           OnPushed(notification);
                                       }
                                       catch (Exception exception)
                                       {
                                           _logger.Error(exception);
                                       }
                                   });
        try
        {
            while (!token.IsCancellationRequested)
            {
                ActionModel? model = default;
                // Cancellation makes Take throw; the exception is logged, model stays null, and
                // the loop condition then ends the stream. Other failures are logged, and the loop
                // tries again.
                try
                {
                    model = blockingCollection.Take(token);
                }
                catch (Exception exception)
                {
                    _logger.Error(exception);
                }

                if (model is null)
                {
                    continue;
                }

                yield return model;
            }
        }
        finally
        {
            // Runs when the loop ends or the consumer stops enumerating. The subscription is
            // disposed before CompleteAdding so that handlers stop adding to the collection, and
            // any cleanup error is ignored.
            try
            {
                await subscription.DisposeAsync();

                blockingCollection.CompleteAdding();
                blockingCollection.Dispose();
            }
            catch
            {
                // ignored
            }
        }
    }
}
