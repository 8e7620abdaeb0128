/*
 * Declares asynchronous inventory operations: reading and checking the stock quantity of an
 * inventory, exchanging an order item, withdrawing from a delivery for a country, and streaming
 * balances by product number, for one account or for all.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.ViewModels.MarketPlace.Inventories;
using Microsoft.AspNetCore.Mvc;
namespace galneTra.Cms.Standard
{
	/// <summary>Defines the <see cref="IInventoryService" /></summary>
	public interface IInventoryService
	{
		Task<int> Quantity(long inventoryId, CancellationToken token);

		Task<bool> Verify(long inventoryId, int quantity, CancellationToken token);

		Task<IActionResult> Exchange(long orderItemId, CancellationToken token);

		/// <summary>
		/// The two Withdraw overloads differ only in whether a quantity is passed.
		/// </summary>
		Task<IActionResult> Withdraw(long deliveryId, int quantity, Country country, CancellationToken token);

		Task<IActionResult> Withdraw(long deliveryId, Country country, CancellationToken token);

		IAsyncEnumerable<InventoryBalance> Balance(long accountId, string productNumber, CancellationToken token);

		IAsyncEnumerable<InventoryBalance> Balance(string productNumber, CancellationToken token);
	}
}
