/*
 * A handler names its fulfilment kind and acts on a stock id, returning an MVC result.
 */
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Standard.Models.Shared.Enums;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Portal.Models.Shared
{
    public interface IFulfillmentHandler
    {
        FulfillmentHandler Fulfillment { get; set; }

        Task<IActionResult> Execute(long stockId, CancellationToken token);
    }
}
