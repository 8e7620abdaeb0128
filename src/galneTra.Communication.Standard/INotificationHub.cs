/*
 * Declares a single cancellable call that hands an ActionModel to the notification hub.
 */
using galneTra.Platform.ViewModels.Communication.Notifications;

namespace galneTra.Communication.Standard;

public interface INotificationHub
{
    Task Events(ActionModel action, CancellationToken cancellationToken);
}
