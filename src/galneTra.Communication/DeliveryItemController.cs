/*
 * Serves a GET endpoint that streams one account's delivery items, keeping only those with email
 * details, ordered newest first and paged. Each item is paired in the same query with the most
 * recent history entry of its background job, whose error and state are copied onto the mapped
 * model. The repository, authorization check and mapping come from the ApiController base.
 */
using galneTra.Platform.API;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.ViewModels.Communication.Deliveries;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Communication
{
    /// <summary>
    /// Adds only the query endpoint; create and update handling is left to the generic base with
    /// the listed form types.
    /// </summary>
    public class DeliveryItemController(Factory factory) : 
        ApiController<DeliveryItem, DeliveryItemModel, DeliveryItemCreateForm, DeliveryItemUpdateForm, DeliveryItemController>(factory)
    {
        /// <summary>
        /// Results are yielded one by one as rows arrive, and the token marked
        /// EnumeratorCancellation is passed to the database enumeration, so cancelling stops the
        /// query.
        /// </summary>
        [HttpGet]
        [ProducesResponseType(200, Type = typeof(IEnumerable<DeliveryItemModel>))]
        public async IAsyncEnumerable<DeliveryItemModel> Query([FromQueryCase("accountId")] Id accountId, [FromQuery] PagingFilter filter, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token)
        {
            // Reading deliveries requires read permission on Account, since the query is scoped by
            // account.
            await _authz.EnsureCanRead<Account>(token);

            // Converting once outside the lambda gives the query a plain long to compare with
            // AccountId.
            var accountIdValue = (long)accountId;

            // Paging is applied after ordering by CreatedOn descending, so Skip and Take cut the
            // newest-first sequence; for example, Skip 20 with Take 10 yields items 21 to 30.
            var query = _repository
                                                                             .Where(e => e.AccountId == accountIdValue && e.EmailDetails != null)
                                                                             .OrderByDescending(e => e.CreatedOn)
                                                                             .Skip(filter.Skip)
                                                                             .Take(filter.Take)
                                                                             .Select(e => new
                                                                             {
                                                                                 Item = e,
                                                                                 LatestOperation = e.BackgroundJobId != null ? e.BackgroundJob.History.OrderByDescending(h => h.CreatedOn).FirstOrDefault() : null
                                                                             })
                                                                             .AsAsyncEnumerable()
                                                                             .WithCancellation(token);

            await foreach (var e in query)
            {
                // The model is a record, so the with-expression copies the mapped result and
                // overrides Error and State.
                yield return Map<DeliveryItemModel>(e.Item)! with
                {
                    // With no background job or no history, LatestOperation is null, so Error
                    // stays null and State falls back to the name of ActionState.Default.
                    Error = e.LatestOperation?.Error,
                    State = e.LatestOperation?.State.GetName() ?? ActionState.Default.GetName()
                };
            }
        }
    }
}
