/*
 * Declares asynchronous stock operations keyed by long ids, each taking a cancellation token;
 * withdrawals hand back MVC action results and balances are streamed lazily as async sequences.
 */
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.ViewModels.MarketPlace.Inventories;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Portal.Standard;
public interface IInventoryService
{
    Task<int> Quantity(long inventoryId, CancellationToken token);
    Task<bool> Verify(long inventoryId, int quantity, CancellationToken token);
    Task Exchange(long orderItemId, CancellationToken token);
    /// <summary>
    /// The Withdraw overloads differ only by an explicit quantity argument.
    /// </summary>
    Task<IActionResult> Withdraw(long deliveryId, int quantity, Country country, CancellationToken token);
    Task<IActionResult> Withdraw(long deliveryId, Country country, CancellationToken token);
    /// <summary>
    /// The Balance overloads differ only by the account id parameter.
    /// </summary>
    IAsyncEnumerable<InventoryBalance> Balance(long accountId, string productNumber, CancellationToken token);
    IAsyncEnumerable<InventoryBalance> Balance(string productNumber, CancellationToken token);

}
