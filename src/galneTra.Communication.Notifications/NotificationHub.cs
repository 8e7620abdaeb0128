/*
 * SignalR hub that streams notification actions for the signed-in account and ties each connection
 * to a group named after that account. The account and the notification service come from
 * dependency injection. Events pulls items from the service's per-account sequence, while the
 * connect and disconnect overrides add the connection to the group and remove it again.
 */
using System.Runtime.CompilerServices;
using System.Security.Claims;
using System.Text.Json;
using galneTra.Communication.Standard;
using galneTra.Communication.Standard.Defs;
using galneTra.Platform.Standard.Models.Security;
using galneTra.Platform.ViewModels.Communication.Notifications;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Hosting;

namespace galneTra.Communication.Notifications;

public class NotificationHub(IAccount account, INotificationService notifications) : Hub<INotificationHub>
{
    private readonly IAccount _account = account;
    private readonly INotificationService _notifications = notifications;
		 
    /// <summary>
    /// Ends the stream when the service's sequence finishes, yields a null item, or the token is
    /// cancelled. EnumeratorCancellation lets a client's stream cancellation reach the service's
    /// enumeration.
    /// </summary>
    public async IAsyncEnumerable<ActionModel> Events([EnumeratorCancellation] CancellationToken cancellationToken)
    {
        await foreach (var e in _notifications.Enumerate(_account.Id, cancellationToken))
        {
            if (e is null || cancellationToken.IsCancellationRequested)
            {
                break; 
            }
            yield return e;
        }
    }
    
    public override async Task OnConnectedAsync()
    {
        // The group name is the account id as text, so a message sent to that group reaches every
        // open connection of the account.
        await Groups.AddToGroupAsync(Context.ConnectionId, $"{_account.Id}");
        await base.OnConnectedAsync();
    }

    public override async Task OnDisconnectedAsync(Exception? e)
    {
        await Groups.RemoveFromGroupAsync(Context.ConnectionId, $"{_account.Id}");
        await base.OnDisconnectedAsync(e);
    }
}
