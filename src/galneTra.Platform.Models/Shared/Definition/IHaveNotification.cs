using galneTra.Platform.Models.Communication;

namespace galneTra.Platform.Models.Shared.Definition;

/// <summary>
///     Represents an entity that can be referenced by a notification.
/// </summary>
/// <remarks>
///     - Implementations may be mapped to the database via EF Core; treat this as a navigation
///       property rather than raw data stored inline.
///     - Persistence details (cascade behavior, required/optional, tracking) are configured in
///       <see cref="Notification.Configure"/> and should not be duplicated here.     
///     - When <see cref="NotificationId"/> is <c>null</c>, the entity is considered detached
///       from a notification (or still waiting to be attached).     
/// </remarks>
public interface IHaveNotification
{
    /// <summary>
    /// Gets or sets the notification identifier for tracking and auditing purposes.
    /// </summary>
    long? NotificationId { get; set; }

    /// <summary>
    /// Gets or sets the <see cref="Notification"/> instance that provides notification details for the associated entity.
    /// </summary>
    Notification? Notification { get; set; }
}
