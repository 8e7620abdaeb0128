/*
 * Records which account a notification concerns, optionally with the affected entity and its id,
 * the action taken and its outcome state. Each of the four constructors sets a different
 * combination of these, and anything a constructor does not set keeps its default value. Only
 * Name, Description and EntityId can be changed after construction.
 */
namespace galneTra.Communication.Standard.Models;

using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;

public record NotificationModel : Model, IHaveName, IHaveDescription
{
    public NotificationModel()
    { }

    public NotificationModel(
        Id accountId,
        IHaveId<Id> entity,
        EntityAction action)
    {
        // The cast relies on an explicit conversion from Id to long.
        AccountId = (long)accountId;
        Entity = entity;
        // EntityId is taken from entity.Id here, but unlike Entity it can be reassigned
        // afterwards, so the two may later disagree.
        EntityId = entity.Id;
        Action = action;
    }

    public NotificationModel(
        Id accountId,
        object entity,
        long entityId)
    {
        AccountId = (long)accountId;
        Entity = entity;
        EntityId = entityId;
    }

    public NotificationModel(
        Id accountId,
        EntityAction action,
        ActionState state)
    {
        AccountId = (long)accountId;
        Action = action;
        State = state;
    }

    public NotificationModel(
        Id accountId,
        EntityAction action,
        IHaveId<Id> entity,
        ActionState state)
    {
        AccountId = (long)accountId;
        Action = action;
        Entity = entity;
        EntityId = entity.Id;
        State = state;
    }

    public string? Name { get; set; }
    public string? Description { get; set; }

    public long AccountId { get; }

    public Id? EntityId { get; set; }
    public object? Entity { get; }

    public EntityAction Action { get; }
    public ActionState State { get; }
}
