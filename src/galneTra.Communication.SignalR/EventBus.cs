/*
 * Sends each notification to every connection in the group named after its account ID, after first
 * raising OnEvent for in-process listeners. The hub context is created on the first push, and any
 * failure is logged instead of being thrown to the caller.
 */
using galneTra.Communication.Standard.Models;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Telemetry;
using galneTra.Platform.Telemetry.Events;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;

namespace galneTra.Communication.SignalR
{
    public class EventBus
    {
        private readonly Lazy<IHubContext<EventsHub>> _context;
        private readonly ILogger<EventBus> _logger;

        public EventBus(Factory<IHubContext<EventsHub>> context, ILogger<EventBus> logger)
        {
            // Calling the factory through Lazy means the hub context is resolved once, on the
            // first Push.
            _context = new Lazy<IHubContext<EventsHub>>(context.New);
            _logger = logger;
        }

        public event EventHandler<NotificationModel> OnEvent;

        public async Task Push(NotificationModel notification)
        {
            try
            {
                // Zero has no matching group, so it is rejected here and the catch turns it into a
                // log entry.
                if (notification.AccountId == 0)
                    throw new ArgumentException("Account Id can not be zero for signalR.");

                OnEvent?.Invoke(this, notification);
                await _context.Value.Clients.Group(notification.AccountId.ToString()).SendAsync("ws", notification);
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }
        }
    }
}
