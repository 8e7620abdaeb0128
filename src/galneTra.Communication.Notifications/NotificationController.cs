/*
 * Serves a signed-in account's notifications: a paged listing, a count of unread ones, marking
 * them read and fetching one by its operation id. Every query is scoped to the caller through
 * _account.Id, and all reads and writes go through _repository from the base controller.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.API;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Communication.Notifications;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Models.Security.Identity;



namespace galneTra.Communication.Notifications
{
    public abstract class NotificationController(Factory factory)
        : ApiController<Notification, ActionModel, NotificationController>(factory) {
        /// <summary>
        /// Results stream one at a time as each mapped notice is ready, newest edit first.
        /// </summary>
        public async IAsyncEnumerable<ActionModel> All([FromQuery] SearchFilter queryFilter, [EnumeratorCancellation] CancellationToken token) {
            var accountId = _account.Id;
            // Skip and Take come straight from the filter, so with Skip 20 and Take 10 the caller
            // receives the 21st to 30th most recently edited notices.
            var fetch     = await _repository.Include(e => e.Operation)
                                             .Include(e => e.Account)
                                             .Where(e => e.AccountId == accountId)
                                             .OrderByDescending(e => e.Operation.EditedOn)
                                             .Skip(queryFilter.Skip)
                                             .Take(queryFilter.Take)
                                             .ToListAsync(token);

            foreach (var notification in fetch) {
                // Replaces the owner loaded by Include with the account that last edited the
                // operation, one extra query per notice; FirstAsync throws if that editor is
                // missing.
                notification.Account = await _repository.Of<Account>(true)
                                                         .FirstAsync(e => e.Id == notification.Operation.EditedBy, token);

                        yield return Map<ActionModel>(notification);
            }
        }

        public async Task<int> Count(CancellationToken token) {
            var accountId = _account.Id;

            // A notice counts as unread when another account made the last edit and it was either
            // never read or read before that edit, so ReadOn 10:00 with EditedOn 10:05 is counted
            // again.
            return await _repository.Where(e => e.AccountId == accountId
                                                     && e.Operation.EditedBy != accountId && (e.ReadOn == null
                                                     || e.ReadOn                   < e.Operation.EditedOn))
                                         .Distinct()
                                         .CountAsync(token);
        }

        /// <summary>
        /// Without an id every notice of the caller is marked read; the id is the listed one (the
        /// operation's), and an id belonging to another account matches nothing.
        /// </summary>
        public async Task<IActionResult> Read([FromQuery] Id? notificationId, CancellationToken token) {
            var accountId = _account.Id;
            // Tracking is needed here so the changes made by Read() are picked up by SaveAsync.
            var query     = _repository.WithTracking().Where(e => e.AccountId == accountId);

            if (notificationId != null) query = query.Where(e => e.OperationId == (long)notificationId);

            var notifications = await query.ToListAsync(token);

            foreach (var notification in notifications) notification.Read();
            await _repository.SaveAsync(token);

            // Created is returned even when no notice matched.
            return Created;
        }

        public async Task<IActionResult> By(Id operationId, CancellationToken token) {
            var notification = await _repository.Include(e => e.Operation)
                                                 .Include(e => e.Account)
                                                 .Where(e => e.AccountId == _account.Id
                                                             && e.OperationId == (long)operationId)
                                                 .OrderByDescending(e => e.Operation.EditedOn)
                                                 .FirstOrDefaultAsync(token);

            // Also reached when the operation belongs only to another account's notice, since the
            // query is limited to the caller.
            if (notification == null) return NotFound;

            return OkAt(Map<ActionModel>(notification));
        }
    }
}
