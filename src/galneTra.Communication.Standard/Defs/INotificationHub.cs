/*
 * Declares a hub that accepts notification action models, with cancellation.
 */
using galneTra.Platform.ViewModels.Communication.Notifications;

namespace galneTra.Communication.Standard.Defs;

public interface INotificationHub
{
    Task Events(ActionModel action, CancellationToken cancellationToken);
}
