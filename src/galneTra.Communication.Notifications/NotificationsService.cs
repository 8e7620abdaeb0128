/*
 * Runs one account's notification job. It loads the account, queries the notifications whose
 * PreferenceId equals the account's, passes each to the repository's Update and saves them. It
 * then pushes a completed update event for the account on the bus.
 */
using System.ComponentModel;
using galneTra.Communication.SignalR;
using galneTra.Communication.Standard.Models;
using galneTra.Platform.API;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Communication.Notifications;

public class NotificationsService : BaseAPI<Notification, NotificationsService>
{
    private readonly EventBus                    _bus;
    private readonly IHubContext<EventsHub>      _hubContext;

    public NotificationsService(Factory factory, IHubContext<EventsHub> hubContext, EventBus bus) : base(factory)
    {
	_hubContext = hubContext;
	_bus        = bus;
    }

    /// <summary>
    /// The {0} placeholder takes the first argument, the account id.
    /// </summary>
    [DisplayName("Process Notifications For Account {0}")]
    public async Task Process
	(Id accountId, CancellationToken token)
    {
	var account = await _identity.Get(accountId, token);
	// A missing account ends the job with an error before any notification is read.
	if (account == null)
	    throw Error.NotFound<Account>(accountId);

	var notifications = await _repository
				 .Where(e => e.PreferenceId == account.PreferenceId)
				 .ToListAsync(token);

	// Distinct keeps Update from being called twice for the same notification object.
	foreach (var n in notifications.Distinct())
	    _repository.Update(n);

	await _repository.SaveAsync(token);
        
	// The push comes only after SaveAsync returns.
	await _bus.Push(new NotificationModel(accountId, EntityAction.Updated, ActionState.Completed));
    }
}
