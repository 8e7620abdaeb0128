/*
 * Contract for a handler, tagged with a FulfillmentHandler value, that acts on a stock record by
 * its id and returns an MVC result.
 */
using galneTra.Platform.Models.Shared.Enums;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Cms.Models.Shared
{
 public interface IFulfillmentHandler
 {
  FulfillmentHandler Fulfillment { get; set; }

  Task<IActionResult> Execute(long stockId, CancellationToken token);
 }
}
