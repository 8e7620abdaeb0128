using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using galneTra.Portal.ViewModels.MarketPlace.Inventories;
using galneTra.Platform.Standard.Culture;

namespace galneTra.Portal.ViewModels.Definitions
{
    public interface IInventoryService
    {
        /// <summary>
        /// Returns the quantity held for the given inventory as an int; the shown contract says
        /// nothing about a missing inventory.
        /// </summary>
        Task<int> Quantity(long inventoryId, CancellationToken token);

        Task<bool> Verify(long inventoryId, int quantity, CancellationToken token);

        Task Exchange(long orderItemId, CancellationToken token);

        /// <summary>
        /// Withdraws (removes from balance) a specific quantity from an account's inventory based on the delivery ID
        /// </summary>
        Task<IActionResult> Withdraw(long deliveryId, int quantity, Country country, CancellationToken token);

        /// <summary>
        /// This overload takes no quantity, unlike the one above, so the amount withdrawn is left
        /// to the implementation.
        /// </summary>
        Task<IActionResult> Withdraw(long deliveryId, Country country, CancellationToken token);

        /// <summary>
        /// Gets the balance of an account's inventories
        /// </summary>
        IAsyncEnumerable<InventoryBalance> Balance(long accountId, string productNumber, CancellationToken token);

        /// <summary>
        /// This overload has no account ID, so it is not limited to one account.
        /// </summary>
        IAsyncEnumerable<InventoryBalance> Balance(string productNumber, CancellationToken token);
    }
}
