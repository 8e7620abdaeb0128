/*
 * Defines what each payment provider offers: the countries and methods it serves, starting and
 * verifying payments, handling signed webhook payloads, creating sub-accounts and listing banks,
 * all returning MVC action results.
 */
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Finance;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Platform.Finance
{
	public interface IPaymentGateway
	{
		/// <summary>
		/// Resolution matches a gateway when any dictionary in this set maps the country to an
		/// array containing the method.
		/// </summary>
		IReadOnlySet<Dictionary<Country, PaymentMethod[]>> SupportedMethods { get; }

		Task<IActionResult> InitiatePaymentAsync(long id, CancellationToken token = default);

		Task<IActionResult> VerifyPaymentAsync(string transactionReference, CancellationToken token = default);

		Task<IActionResult> HandleWebhookAsync(string json, string signature, CancellationToken token = default);

		Task<IActionResult> CreateSubAccountAsync(long? bankAccountId, long? legalProfileId, CancellationToken token = default);

		IAsyncEnumerable<KeyValue<string, string>> Banks(Country country, SearchFilter searchFilter, string type, CancellationToken token = default);
	}
}
