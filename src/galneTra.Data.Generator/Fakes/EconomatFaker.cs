/*
 * Generates financial sample payments for a campaign and for a student enrollment, stamping every
 * amount with the current UI culture's country and currency. GetTransactions first yields one
 * positive budget entry at the campaign start, then one negative running expense per month.
 * MakePayments pays each enrollment plan item that is already due. Both are lazy iterators, so
 * culture and clock are read when enumeration begins, not when the method is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Bogus;

using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;

using Randomizer = galneTra.Platform.Standard.Helpers.Randomizer;

namespace galneTra.Data.Generator.Fakes;

/// <summary>
/// Handles generation of economat (financial) fake data.
/// </summary>
public class EconomatFaker
{
    /// <summary>
    /// Used only for the random alphanumeric reference numbers; amounts come from Randomizer
    /// instead.
    /// </summary>
    private readonly Faker _faker;

    /// <summary>
    /// Initializes a new instance of the <see cref="EconomatFaker"/> class.
    /// </summary>
    public EconomatFaker()
    {
        // Initialize a Faker instance.
        _faker = new Faker("en");
    }

    public List<JobPosition> GetJobPositions(Staff staff, List<Campaign> campaigns)
    {
        return [];
    }

    /// <summary>
    /// Retrieve a collection of <see cref="Payment"/>.
    /// </summary>
    /// <param name="campaign">
    /// A reference to <see cref="Campaign"/>.
    /// </param>
    /// <param name="bankAccountId">
    /// An instance of bank account to process the payment with.
    /// </param>
    /// <returns>
    /// A reference to a collection of <see cref="Payment"/>.
    /// </returns>
    public IEnumerable<Payment> GetTransactions(Campaign campaign, long? bankAccountId)
    {
        // Retrieve the country and currency.
        var (country, currency) = CultureInfo.CurrentUICulture.Get();

        // Retrieve the expense names.
        var expenses = new[] { Lang.Electricity, Lang.Cleaning, Lang.Internet, Lang.Water, Lang.Other };

        // The budget is positive and dated at the campaign start; a missing StartOn falls back to
        // the default DateTimeOffset for the year in its name and for CreatedOn, while PaidOn
        // stays null.
        yield return new Payment
        {
            BankAccountId = bankAccountId,
            Name = string.Format(Lang.Budget__0_, campaign.StartOn.GetValueOrDefault().Year),
            PaidOn = campaign.StartOn,
            CreatedOn = campaign.StartOn.GetValueOrDefault(),
            Number = _faker.Random.AlphaNumeric(4).ToUpper(),
            Amount = new Money
            {
                Value = Randomizer.Random(15_000, 500_000),
                Country = country,
                Currency = currency,
            },
        };

        // The month range runs from the start to the bound computed from EndsOn and the current
        // time, so the number of expense entries depends on when the generator runs.
        foreach (var playAt in campaign.StartOn.GetValueOrDefault().EachMonth(campaign.EndsOn.Min(DateTimeOffset.Now)))
        {
            // Expenses carry a negative amount between 1,000 and 10,000 and are named with a
            // random expense label followed by the short month and two-digit year in the current
            // culture's format.
            yield return new Payment
            {
                BankAccountId = bankAccountId,
                Name = $"{expenses.Random()} {playAt:MMM yy}",
                PaidOn = playAt,
                CreatedOn = playAt,
                Number = _faker.Random.AlphaNumeric(4).ToUpper() + "-" + _faker.Random.AlphaNumeric(4).ToUpper(),
                Amount = new Money
                {
                    Value = 0 - Randomizer.Random(1_000, 10_000),
                    Country = country,
                    Currency = currency,
                },
            };
        }
    }


    /// <summary>
    /// Retrieve a collection of <see cref="Payment"/>.
    /// </summary>
    /// <param name="enrollment">
    /// A reference to <see cref="Enrollment"/>.
    /// </param>
    /// <param name="bankAccountId">
    /// An instance of bank account to process the payment with.
    /// </param>
    /// <returns>
    /// A reference to a collection of <see cref="Payment"/>.
    /// </returns>
    public IEnumerable<Payment> MakePayments(Enrollment enrollment, long? bankAccountId)
    {
        // Retrieve the country and currency.
        var (country, currency) = CultureInfo.CurrentUICulture.Get();

        // Only plan items due before the local current time get a payment, so a plan with nothing
        // due yields nothing. Each payment links to its item and the student's account and is
        // dated on the due day. Its amount is random with a lower bound of 0 and an upper bound of
        // the item amount truncated to int, so 150.75 gives a bound of 150, and payments can be
        // partial.
        foreach (var due in enrollment.Plan.Plan.Items.Where(e => e.DueOn < DateTime.Now))
        {
            // Create a payment for the due item.
            yield return new Payment
            {
                BankAccountId = bankAccountId,
                OwnerId = enrollment.Student.AccountId,
                ItemId = due.Id,
                Name = due.Name,
                PaidOn = due.DueOn,
                Number = _faker.Random.AlphaNumeric(3).ToUpper() + "-" + _faker.Random.AlphaNumeric(4).ToUpper(),
                Amount = new Money
                {
                    Value = Randomizer.Random(0, (int)due.Amount.Value),
                    Country = country,
                    Currency = currency,
                },
            };
        }
    }
}
