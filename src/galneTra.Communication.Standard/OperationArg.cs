/*
 * Carries one operation through the hub: its identity, entity kind, action, step progress and
 * state, plus an optional callback the hub calls with the exception when a subscriber's handler
 * fails on this operation.
 */
using galneTra.Platform.Standard.Models.Processing;
using Op = galneTra.Platform.Models.Communication.Operation;
using Entities = galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Communication.Standard;

public struct OperationArg() :
    IOperation,
    IOperation<Entities.EntityKind>,
    IActionState,
    IEntityAction<Entities.EntityKind, EntityAction>
{
    /// <summary>
    /// Copies the operation's ids, step fields, entity kind, action and state; OrganizationId,
    /// AccountId and OnError keep their defaults (null).
    /// </summary>
    internal OperationArg(Op operation) : this()
    {
        Id = operation.Id;
        EntityId = operation.EntityId;
        MaxSteps = operation.MaxSteps;
        Step = operation.Step;
        StepName = operation.StepName;
        Entity = operation.Entity;
        Action = operation.Action;
        State = operation.State;
    }

    public long? Id { get; set; }

    public long? OrganizationId { get; set; }

    public long? AccountId { get; set; }

    public long? EntityId { get; set; }

    public int? MaxSteps { get; set; }

    public int? Step { get; set; }

    public string? StepName { get; set; }

    public Entities.EntityKind Entity { get; set; }

    public EntityAction Action { get; set; }

    public ActionState State { get; set; }

    /// <summary>
    /// The hub invokes this, after logging, with the exception a matching subscriber's action threw
    /// for this operation.
    /// </summary>
    public Action<Exception>? OnError { get; set; }

    /// <summary>
    /// The operation's id, the kind of entity it is about and what was done to it.
    /// </summary>
    public readonly void Deconstruct(out long? id, out Entities.EntityKind entity, out EntityAction action)
        => (id, entity, action) = (Id, Entity, Action);
}
