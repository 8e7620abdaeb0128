/*
 * Keeps each signed-in connection in a group keyed by its account ID, the same key EventBus sends
 * to, and offers a sample stream of test notifications. Connecting adds the connection to that
 * group and disconnecting removes it, each before the base hook runs.
 */
using galneTra.Communication.Standard.Models;
using galneTra.Platform.Models.Security.Authorization.Enums;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Security.Authorization;
using Microsoft.AspNetCore.SignalR;
using System.Runtime.CompilerServices;

namespace galneTra.Communication.SignalR
{
    [HasPermission(Permission.None)]
    public class EventsHub : Hub
    {
        private readonly IAccount _account;

        public EventsHub(IAccount account)
        {
            _account = account;
        }

        public override async Task OnConnectedAsync()
        {
            // The group name is the account ID as text, so account 42 joins group "42".
            await Groups.AddToGroupAsync(Context.ConnectionId, _account.Id.ToString());
            await base.OnConnectedAsync();
        }

        public override async Task OnDisconnectedAsync(Exception? e)
        {
            await Groups.RemoveFromGroupAsync(Context.ConnectionId, _account.Id.ToString());
            await base.OnDisconnectedAsync(e);
        }

        /// <summary>
        /// Yields at most 100 notifications numbered 0 to 99, one per second. The delay also
        /// watches the token, so a cancel during the wait ends the stream with a cancellation
        /// exception instead of reaching the break.
        /// </summary>
        public async IAsyncEnumerable<NotificationModel> Events([EnumeratorCancellation] CancellationToken cancellationToken)
        {
            // Don't run this loop indefinitely, just run it while the client has
            // their connection to your server opened
            for (var i = 0; i < 100; i++)
            {
                // Check the cancellation token regularly so that the server will stop
                // sending data if the client disconnects.
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                yield return new NotificationModel
                {
                    Id = i,
                    Name = $"Operation {i}",
                    Description = $"Description {i}",
                    CreatedOn = DateTime.Now
                };

                await Task.Delay(1000, cancellationToken);
            }
        }
    }
}
