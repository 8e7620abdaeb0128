/*
 * Picks one registered gateway by country, method or both, taking the first match in the order the
 * injected sequence yields them and throwing InvalidOperationException with a localized message
 * when none matches.
 */
using galneTra.Platform.ViewModels.Finance;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
namespace galneTra.Platform.Finance
{
	public class PaymentGateway(IEnumerable<IPaymentGateway> gateways)
	{
		public IPaymentGateway Resolve(Country country, PaymentMethod method) =>
			gateways.FirstOrDefault(e => e.SupportedMethods.Any(v => v.TryGetValue(country, out PaymentMethod[]? m) && m.Contains(method))) ??
			throw new InvalidOperationException(string.Format(Lang.No_payment_gateway_supports_the_method__0__in_the_country__1__, method.GetName(), country.GetName()));

		/// <summary>
		/// Matches on the country alone, so a gateway that lists the country with an empty method
		/// array still qualifies.
		/// </summary>
		public IPaymentGateway Resolve(Country country) =>
			gateways.FirstOrDefault(e => e.SupportedMethods.Any(v => v.TryGetValue(country, out PaymentMethod[]? m))) ??
			throw new InvalidOperationException(string.Format(Lang.No_payment_gateway_supports_the_country__0__, country.GetName()));

		/// <summary>
		/// Returns null instead of throwing when no gateways are registered.
		/// </summary>
		public IPaymentGateway Resolve() => gateways.FirstOrDefault();

		public IPaymentGateway Resolve(PaymentMethod method) =>
			gateways.FirstOrDefault(e => e.SupportedMethods.Any(v => v.Values.Any(m => m.Contains(method)))) ??
			throw new InvalidOperationException(string.Format(Lang.No_payment_gateway_supports_the_method__0__, method.GetName()));
	}
}
