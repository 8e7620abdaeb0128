/*
 * Defines a shared vocabulary for actions and their progress: small interfaces for records that
 * pair an EntityAction with an ActionState, add scheduling options or delivery details, point at
 * an entity, or name a type and method, plus the two enums themselves. IOperation<TEntityKind>
 * ties several of these together, so one operation object carries its action and state, the entity
 * it acts on with its id, and step counters. Both enums declare alias names that share a value
 * with an earlier member, so an alias and its target compare equal and cannot both appear as case
 * labels in one switch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Currencies;

namespace galneTra.Platform.Standard.Models.Processing
{
    /// <summary>
    /// Pairs what is being done with how far it has got; IActionDelivery and IOperation build on
    /// it, and both properties are get-only here.
    /// </summary>
    public interface IActionState
    {
        EntityAction Action { get; }

        ActionState State { get; }
    }

    /// <summary>
    /// Per-action scheduling settings on top of a date range; every setting is nullable, so an
    /// implementer can leave any of them unspecified.
    /// </summary>
    public interface IActionOption: Definition.Dates.IDateRange
    {
        /// <summary>
        /// Gets TimeSpan until the action is cancelled if it hasn't
        /// </summary>
        TimeSpan? Timeout { get; }

        /// <summary>
        /// Gets the duration between retries.
        /// </summary>
        TimeSpan? Delay { get; }

        /// <summary>
        /// Gets the priority of this action.
        /// </summary>
        ActionPriority? Priority { get; }

        /// <summary>
        /// Gets the number of attempts the system should make in order to fulfill this action.
        /// </summary>
        int? RetryCount { get; }

        /// <summary>
        /// Has no setter, so tags are changed through the list the implementer exposes rather than
        /// by assigning a new one.
        /// </summary>
        List<string> Tags { get; }
    }

    /// <summary>
    /// Adds one delivery's record to the action and state: optional sent and delivered times, a
    /// reference string, an amount and an error.
    /// </summary>
    public interface IActionDelivery: IActionState
    {
        DateTimeOffset? SentOn { get; }

        DateTimeOffset? DeliveredOn { get; }

        string Reference { get; }

        Money Amount { get; }

        Error Error { get; }
    }

    /// <summary>
    /// Links an object to an entity by kind and an optional numeric id; unlike IEntityAction it
    /// fixes the kind type and carries no action.
    /// </summary>
    public interface IHaveEntity
    {
        Entities.EntityKind Entity { get; set; }

        long? EntityId { get; set; }
    }

    /// <summary>
    /// Generic entity link plus an action, with the kind restricted to reference types; IOperation
    /// uses it with EntityAction as the action type.
    /// </summary>
    public interface IEntityAction<TEntityKind, TEntityAction> where TEntityKind : class
    {
        long? EntityId { get; set; }
        TEntityKind Entity { get; set; }
        TEntityAction Action { get; set; }
    }

    /// <summary>
    /// Adds a method name to the assembly and type names of ITypeDefinition, all held as plain
    /// strings.
    /// </summary>
    public interface IMethodDefinition : ITypeDefinition
    {
        string MethodName { get; set; }
    }

    public interface ITypeDefinition
    {
        string AssemblyName { get; set; }
        string TypeName { get; set; }
    }

    /// <summary>
    /// Non-generic shorthand for operations on Entities.EntityKind; it adds no members.
    /// </summary>
    public interface IOperation : IOperation<Entities.EntityKind>
    {
    }

    /// <summary>
    /// Action arrives get-only from IActionState and get/set from IEntityAction, so one public
    /// Action property with a getter and setter satisfies both.
    /// </summary>
    public interface IOperation<TEntityKind> : IActionState, IEntityAction<TEntityKind>, IEntityAction<TEntityKind, EntityAction> where TEntityKind : class
    {
        /// <summary>
        /// Nullable, so an operation that is not split into steps can leave MaxSteps and Step
        /// unset.
        /// </summary>
        int? MaxSteps { get; set; }
        int? Step { get; set; }
        string StepName { get; set; }
    }

    /// <summary>
    /// Values are set explicitly from 0 to 16, so reordering lines leaves stored numbers unchanged;
    /// a new member needs an unused number, since a repeated one just becomes another alias.
    /// </summary>
    public enum EntityAction
    {
        /// <summary>
        /// Name and Description are keys of static properties on Lang, so the shown text comes from
        /// that resource; DisplayAttribute lookups throw if a key has no matching property.
        /// </summary>
        [Display(Name = "Default", Description = "None", ResourceType = typeof(Lang))] Default = 0,

        [Display(Name = "Read", Description = "View", ResourceType = typeof(Lang))] Read = 1,
        [Display(Name = "List", Description = "View_all", ResourceType = typeof(Lang))] List = 2,
        [Display(Name = "WriteWithApproval", Description = "View_and_can_add__update_or_delete_with_admin_approval", ResourceType = typeof(Lang))] WriteWithApproval = 3,

        [Display(Name = "Add", Description = "Add", ResourceType = typeof(Lang))] Add = 4,
        [Display(Name = "Update", Description = "Update", ResourceType = typeof(Lang))] Update = 5,
        [Display(Name = "Delete", Description = "Delete", ResourceType = typeof(Lang))] Delete = 6,

        [Display(Name = "Write", Description = "View__add__update_or_delete", ResourceType = typeof(Lang))] Write = 7,
        [Display(Name = "Execute", Description = "Execute", ResourceType = typeof(Lang))] Execute = 8,
        [Display(Name = "Approve", Description = "Approve", ResourceType = typeof(Lang))] Approve = 9,
        /// <summary>
        /// Seeded, Cancel, Open, Send and Deny have no Display attribute, and Security below has a
        /// Name but no Description, so these lack some or all localized text.
        /// </summary>
        Seeded = 10,
        [Display(Name = "Security", ResourceType = typeof(Lang))] Security = 11,
        Cancel = 12,
        Open = 13,
        Send = 14,
        Deny = 15,
        // Activating an entity (an account or an operation), apart from adding or executing it.
        Activate = 16,

        // Other names the callers use for the same actions.
        Self = Default,
        None = Default,
        Unknown = Default,
        /// <summary>
        /// View and REGISTERED equal Read (1), Added equals Add (4), ModifyContent equals Update
        /// (5), and All, Everything and Manage equal Write (7); ToString on such a value returns
        /// any one of its names, so compare values rather than names.
        /// </summary>
        View = Read,
        Added = Add,
        All = Write,
        Everything = Write,
        ModifyContent = Update,
        Manage = Write,
        // A team's own membership (TeamController.Add): its members are registered to read it.
        REGISTERED = Read,
    }

    /// <summary>
    /// No member before the aliases has an explicit number, so each takes its position: Default 0,
    /// Queuing 1, Queued 2 and on to Crashed 12; inserting or reordering a line renumbers every
    /// later state and changes what stored numbers mean.
    /// </summary>
    public enum ActionState
    {
        [Display(Name = "Default", ResourceType = typeof(Lang))] Default,

        [Display(Name = "Queuing", ResourceType = typeof(Lang))] Queuing,
        [Display(Name = "Queued", ResourceType = typeof(Lang))] Queued,
        [Display(Name = "Pending", ResourceType = typeof(Lang))] Pending,
        [Display(Name = "Rented", ResourceType = typeof(Lang))] Rented,

        [Display(Name = "Shutdown", ResourceType = typeof(Lang))] Shutdown,
        [Display(Name = "Starting", ResourceType = typeof(Lang))] Starting,
        [Display(Name = "Started", ResourceType = typeof(Lang))] Started,
        [Display(Name = "Restarting", ResourceType = typeof(Lang))] Restarting,
        [Display(Name = "Restarted", ResourceType = typeof(Lang))] Restarted,
        [Display(Name = "Terminating", ResourceType = typeof(Lang))] Terminating,
        [Display(Name = "Terminated", ResourceType = typeof(Lang))] Terminated,
        [Display(Name = "Crashed", ResourceType = typeof(Lang))] Crashed,

        [Display(Name = "Authorizing", ResourceType = typeof(Lang))] Authorizing,
        [Display(Name = "Authorized", ResourceType = typeof(Lang))] Authorized,
        [Display(Name = "Unauthorized", ResourceType = typeof(Lang))] Unauthorized,

        [Display(Name = "Approve", ResourceType = typeof(Lang))] Approve,
        [Display(Name = "Approving", ResourceType = typeof(Lang))] Approving,
        [Display(Name = "Approved", ResourceType = typeof(Lang))] Approved,
        [Display(Name = "LeftApproved", ResourceType = typeof(Lang))] LeftApproved,
        [Display(Name = "RightApproved", ResourceType = typeof(Lang))] RightApproved,

        [Display(Name = "Skipping", ResourceType = typeof(Lang))] Skipping,
        [Display(Name = "Skipped", ResourceType = typeof(Lang))] Skipped,

        [Display(Name = "Waiting", ResourceType = typeof(Lang))] Waiting,
        [Display(Name = "Running", ResourceType = typeof(Lang))] Running,
        [Display(Name = "Processing", ResourceType = typeof(Lang))] Processing,
        [Display(Name = "Processed", ResourceType = typeof(Lang))] Processed,

        [Display(Name = "Cancelling", ResourceType = typeof(Lang))] Cancelling,
        [Display(Name = "Cancelled", ResourceType = typeof(Lang))] Cancelled,

        [Display(Name = "Stopping", ResourceType = typeof(Lang))] Stopping,
        [Display(Name = "Stopped", ResourceType = typeof(Lang))] Stopped,

        [Display(Name = "Completing", ResourceType = typeof(Lang))] Completing,
        [Display(Name = "Completed", ResourceType = typeof(Lang))] Completed,
        [Display(Name = "Accepted", ResourceType = typeof(Lang))] Accepted,

        [Display(Name = "Rejected", ResourceType = typeof(Lang))] Rejected,
        [Display(Name = "TimedOut", ResourceType = typeof(Lang))] TimedOut,
        [Display(Name = "Failed", ResourceType = typeof(Lang))] Failed,
        [Display(Name = "Succeeded", ResourceType = typeof(Lang))] Succeeded,

        [Display(Name = "Scheduled", ResourceType = typeof(Lang))] Scheduled,
        [Display(Name = "Retrying", ResourceType = typeof(Lang))] Retrying,
        [Display(Name = "Retried", ResourceType = typeof(Lang))] Retried,
        [Display(Name = "Delivered", ResourceType = typeof(Lang))] Delivered,

        [Display(Name = "Pausing", ResourceType = typeof(Lang))] Pausing,
        [Display(Name = "Paused", ResourceType = typeof(Lang))] Paused,
        [Display(Name = "Resuming", ResourceType = typeof(Lang))] Resuming,

        [Display(Name = "PaymentPending", ResourceType = typeof(Lang))] PaymentPending,
        [Display(Name = "PaymentFailed", ResourceType = typeof(Lang))] PaymentFailed,
        [Display(Name = "PaymentSucceeded", ResourceType = typeof(Lang))] PaymentSucceeded,
        [Display(Name = "PaymentCancelled", ResourceType = typeof(Lang))] PaymentCancelled,
        [Display(Name = "PaymentRefunded", ResourceType = typeof(Lang))] PaymentRefunded,
        [Display(Name = "PaymentDisputed", ResourceType = typeof(Lang))] PaymentDisputed,

        [Display(Name = "Fulfilling", ResourceType = typeof(Lang))] Fulfilling,
        [Display(Name = "Fulfilled", ResourceType = typeof(Lang))] Fulfilled,
        [Display(Name = "Requested", ResourceType = typeof(Lang))] Requested,

        [Display(Name = "Allocating", ResourceType = typeof(Lang))] Allocating,
        [Display(Name = "Allocated", ResourceType = typeof(Lang))] Allocated,

        [Display(Name = "Delivering", ResourceType = typeof(Lang))] Delivering,
        [Display(Name = "DeliveryFailed", ResourceType = typeof(Lang))] DeliveryFailed,

        [Display(Name = "ValidationFailed", ResourceType = typeof(Lang))] ValidationFailed,

        [Display(Name = "Granting", ResourceType = typeof(Lang))] Granting,
        [Display(Name = "Granted", ResourceType = typeof(Lang))] Granted,

        [Display(Name = "Expired", ResourceType = typeof(Lang))] Expired,

        [Display(Name = "Viewed", ResourceType = typeof(Lang))] Viewed,

        [Display(Name = "Adding", ResourceType = typeof(Lang))] Adding,
        [Display(Name = "Added", ResourceType = typeof(Lang))] Added,

        [Display(Name = "Deleting", ResourceType = typeof(Lang))] Deleting,
        [Display(Name = "Deleted", ResourceType = typeof(Lang))] Deleted,

        /// <summary>
        /// Executed (67) is listed before Executing (68), so code that orders states by number
        /// cannot assume the in-progress form comes first.
        /// </summary>
        [Display(Name = "Executed", ResourceType = typeof(Lang))] Executed,
        [Display(Name = "Executing", ResourceType = typeof(Lang))] Executing,

        [Display(Name = "Editing", ResourceType = typeof(Lang))] Editing,
        [Display(Name = "Edited", ResourceType = typeof(Lang))] Edited,

        [Display(Name = "Declined", ResourceType = typeof(Lang))] Declined,

        [Display(Name = "InProgress", ResourceType = typeof(Lang))] InProgress,

        [Display(Name = "Draft", ResourceType = typeof(Lang))] Draft,

        [Display(Name = "Active", ResourceType = typeof(Lang))] Active,
        [Display(Name = "Suspended", ResourceType = typeof(Lang))] Suspended,
        [Display(Name = "Archived", ResourceType = typeof(Lang))] Archived,

        [Display(Name = "Refunding", ResourceType = typeof(Lang))] Refunding,
        [Display(Name = "Refunded", ResourceType = typeof(Lang))] Refunded,

        /// <summary>
        /// Undone through Consublated carry no Display attribute and take the numbers 79 to 87.
        /// </summary>
        Undone,
        Undecided,
        RemovalRequested,
        Disapproved,
        WriteUpdate,
        Billed,
        Program,
        Conflict,
        Consublated,

        // Other names the callers use for the same states.
        None = Default,
        Unknown = Default,
        /// <summary>
        /// Create, New, Add, Submit, Occupied and Past all equal Requested (53), Update equals
        /// Undecided (80), Delete equals RemovalRequested (81) and Affirmative equals Accepted
        /// (33); explicit values keep these aliases from advancing the numbering, and
        /// ActionState.Add (53) is unrelated to EntityAction.Add (4), so casting between the enums
        /// does not map same-named members.
        /// </summary>
        Create = Requested,
        Update = Undecided,
        Delete = RemovalRequested,
        Affirmative = Accepted,
        New = Requested,
        Add = Requested,
        Submit = Requested,
        Occupied = Requested,
        Past = Requested,
    }
}
