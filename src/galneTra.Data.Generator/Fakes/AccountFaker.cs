/*
 * Builds random user accounts whose names come from the most common first and last names of the
 * region tied to the current UI culture's country, with that country as nationality. Rules run per
 * generated account, so each one gets its own names, contact data, birth date, freshly generated
 * address and new culture-based preference.
 */
using System;
using System.Globalization;

using Bogus;

using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Models.Social;
using galneTra.Platform.Standard.Helpers;

using Humanizer;

namespace galneTra.Data.Generator.Fakes;

/// <summary>
/// Handles the generation of fake accounts.
/// </summary>
public sealed class AccountFaker : Faker<Account>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AccountFaker"/> class.
    /// </summary>
    public AccountFaker()
    {
        // Retrieve the current culture.
        var culture = CultureInfo.CurrentUICulture;

        // Retrieve the country and region.
        var (country, _) = culture.Get();

        // Retrieve most common name for region.
        var (firstNames, lastNames) = country.Region().MostCommonNames();

        RuleFor(o => o.Gender, f => f.PickRandomWithout(Gender.None));
        RuleFor(o => o.FirstName, _ => firstNames.Random());
        RuleFor(o => o.LastName, _ => lastNames.Random());
        // Produces an uppercase code in a 2-3-4 character pattern, for example A7-K3Q-9Z0B.
        RuleFor(o => o.Number, f => $"{f.Random.AlphaNumeric(2).ToUpper()}-{f.Random.AlphaNumeric(3).ToUpper()}-{f.Random.AlphaNumeric(4).ToUpper()}");
        RuleFor(o => o.Nationality, _ => country);
        // Bogus applies rules in the order they are registered, so LastName is already set here;
        // moving this rule above the LastName rule would build the email from an unset value.
        RuleFor(o => o.Email, (f, u) => f.Internet.Email(u.LastName));
        RuleFor(o => o.EmailConfirmed, _ => true);
        // A separate call, so the user name can differ from Email while sharing the last name.
        RuleFor(o => o.UserName, (f, u) => f.Internet.Email(u.LastName));
        RuleFor(o => o.PhoneNumberConfirmed, _ => true);
        // Age ranges from 16 to 35 years, counted back from the current UTC time.
        RuleFor(o => o.DateOfBirth, f => DateTimeOffset.UtcNow.AddYears(0 - f.Random.Int(16, 35)));
        RuleFor(o => o.PlaceOfBirth, f => f.Address.City());
        RuleFor(o => o.Address, _ => new AddressFaker().Generate());
        RuleFor(o => o.LockoutEnabled, _ => true);
        RuleFor(o => o.LockoutEnd, _ => DateTimeOffset.MaxValue);
        RuleFor(o => o.Preference, (_, _) => new Preference
        {
            Culture = new CulturePreference(CultureInfo.CurrentUICulture),
            EmailPreference = new EmailPreference(),
            Auth = new AuthPreference(),
            Notification = new NotificationPreference(),
            Billing = new BillingPreference(),
        });
    }
}
