/*
 * Generates fake Address objects with Bogus, taking the country from the current UI culture at
 * construction and every other field from Bogus locale data or random characters.
 */
using Bogus;
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Culture;
using System.Globalization;

namespace galneTra.Data.Fakes;

/// <summary>
/// Bogus faker for address.
/// </summary>
public sealed class AddressFaker : Fake<Address>
{
	/// <summary>
	/// The constructor.
	/// </summary>
	public AddressFaker()
	{
		var (_, country, _) = CultureInfo.CurrentUICulture.Get();

		// Two uppercased alphanumerics, e.g. "4K".
		RuleFor(o => o.Flat, e => e.Random.AlphaNumeric(2).ToUpper());
		RuleFor(o => o.Building, e => e.Address.BuildingNumber());
		RuleFor(o => o.Street, e => e.Address.StreetAddress());
		RuleFor(o => o.City, e => e.Address.City());
		RuleFor(o => o.Country, _ => country);
		RuleFor(o => o.State, e => e.Address.State());
		RuleFor(o => o.Email, e => e.Internet.Email());
		RuleFor(o => o.Phone, e => e.Phone.PhoneNumber());
		RuleFor(o => o.Zip, e => e.Address.ZipCode());
		// Number(1) is inclusive, so the floor is "0" or "1".
		RuleFor(o => o.Floor, e => e.Random.Number(1).ToString());
	}
}
