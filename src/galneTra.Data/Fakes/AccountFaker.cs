/*
 * Produces Bogus-generated Account objects whose nationality and name lists follow the current UI
 * culture, with confirmation and lockout flags preset and a fresh AddressFaker address per
 * account.
 */
using Bogus;
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Settings;
using Humanizer;
using System.Globalization;

namespace galneTra.Data.Fakes;

/// <summary>
/// Bogus faker for Account.
/// </summary>
public sealed class AccountFaker : Fake<Account>
{
	/// <summary>
	/// The faker constructor.
	/// </summary>
	public AccountFaker()
	{
		// The culture is read once here, so later culture changes do not affect the country this
		// faker assigns.
		var (_, country, _) = CultureInfo.CurrentUICulture.Get();
		var (firstNames, lastNames) = country.Region().MostCommonNames();

		RuleFor(o => o.Gender, e => e.PickRandomWithout(Platform.Standard.Models.Shared.Enums.Gender.Others));
		RuleFor(o => o.FirstName, _ => firstNames.Random());
		RuleFor(o => o.LastName, _ => lastNames.Random());
		// Three uppercased alphanumeric groups of 2, 3 and 4 characters, e.g. "X7-K2P-9QZA".
		RuleFor(o => o.Number, e => $"{e.Random.AlphaNumeric(2).ToUpper()}-{e.Random.AlphaNumeric(3).ToUpper()}-{e.Random.AlphaNumeric(4).ToUpper()}");
		RuleFor(o => o.Nationality, _ => country);
		// Bogus runs rules in registration order, so LastName already exists here; Email and
		// UserName are separate calls and can differ.
		RuleFor(o => o.Email, (e, u) => e.Internet.Email(u.LastName));
		RuleFor(o => o.EmailConfirmed, _ => true);
		RuleFor(o => o.UserName, (e, u) => e.Internet.Email(u.LastName));
		RuleFor(o => o.PhoneNumberConfirmed, _ => true);
		// Inclusive range: a draw of 20 gives a birth date exactly 20 years ago.
		RuleFor(o => o.DateOfBirth, e => DateTimeOffset.UtcNow.AddYears(-e.Random.Int(13, 35)));
		RuleFor(o => o.PlaceOfBirth, e => e.Address.City());
		RuleFor(o => o.Address, _ => new AddressFaker().Generate());
		RuleFor(o => o.LockoutEnabled, _ => true);
		RuleFor(o => o.LockoutEnd, _ => DateTimeOffset.MaxValue);
		RuleFor(o => o.Preference, (_, _) => new()
		{
			Culture = new(CultureInfo.CurrentUICulture),
			EmailPreference = new(), // email options          
			Auth = new(),
			Notification = new(),
		});
		RuleFor(o => o.Biometric, _ => new BiometricInfo());
	}
}
