/*
 * Builds fake finance records for an organization over a campaign: one budget invoice at the
 * campaign start with a partial payment, then one expense invoice per month with a payment for the
 * full amount. The static Randomizer and the injected Fake supply the amounts, expense labels,
 * payment methods and slip numbers. Every record takes the staff member's account as creator and
 * editor, plus the given account book id and the culture's country and currency.
 */
using System;
using System.Collections.Generic;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Finance;

namespace galneTra.Academics.Finance.Fakes;

#nullable disable

public class EconomatFaker
{
    /// <summary>
    /// Produces the random alphanumeric slip numbers for invoices and payments.
    /// </summary>
    private readonly Fake _fake;

    public EconomatFaker(Fake fake)
    {
        _fake = fake;
    }

    /// <summary>
    /// Because this is an iterator, nothing is built until it is enumerated, and each enumeration
    /// draws new random values.
    /// </summary>
    public IEnumerable<Invoice> GetOrganizationInvoices(Campaign campaign, Staff staff, long organizationAccountBookId, CulturePreference culture)
    {
        // Labels for the monthly expense invoices; each month picks one of them at random.
        string[] expenses =
        [
            R.Electricity,
            R.Cleaning,
            R.Internet,
            R.Water,
            Lang.Other
        ];
        decimal budget = Randomizer.Random(30000, 40000);
        // Pays 60 to 100 percent of the budget, rounded to cents: a budget of 35000 at 80 percent
        // gives a payment of 28000.00, leaving the invoice partly open.
        var payment = Math.Round(budget * Randomizer.Random(60, 100) / 100, 2);
        var slip = _fake.AlphaNumeric(4).ToUpper();
        // If the campaign has no start date, GetValueOrDefault returns the default DateTimeOffset,
        // so the name and CreatedOn fall back to year 1 while DueOn stays null.
        var name = string.Format(R.Budget__0_, campaign.StartOn.GetValueOrDefault().Year);
        var createdOn = campaign.StartOn.GetValueOrDefault();
        yield return new Invoice
        {
            Name = name,
            AccountBookId = organizationAccountBookId,
            DueOn = campaign.StartOn,
            CreatedOn = createdOn,
            Number = slip,
            CreatedBy = staff.AccountId,
            EditedBy = staff.AccountId,
            Amount = new()
            {
                Value = budget,
                Country = culture.Country,
                Currency = culture.Currency
            },
            Installments = new()
            {
                new Payment
                {
                    // The single installment reuses the invoice's name and slip, with "-P1"
                    // appended to its number.
                    Name = name,
                    AccountBookId = organizationAccountBookId,
                    PaidOn = campaign.StartOn,
                    CreatedOn = createdOn,
                    Number = slip + "-P1",
                    CreatedBy = staff.AccountId,
                    EditedBy = staff.AccountId,
                    State = ActionState.Approved,
                    Method = Randomizer.Random(_paymentMethods),
                    Amount = new()
                    {
                        Value = payment,
                        Country = culture.Country,
                        Currency = culture.Currency
                    }
                }
            }
        };
        // Months run from the campaign start up to the earlier of the campaign end and the current
        // time, so campaigns still running get no future expenses.
        foreach (var month in campaign.StartOn.GetValueOrDefault().EachMonth(DateTimeExtensions.Min(campaign.EndsOn, DateTimeOffset.Now), 1))
        {
            var expense = Randomizer.Random(expenses);
            // Builds a concept such as the expense label followed by the abbreviated month and
            // two-digit year, formatted with the current culture.
            var concept = $"{expense} {month:MMM yy}";
            // Expenses are negative amounts between 100 and 1000, so they count against the
            // budget.
            var fee = -Randomizer.Random(100, 1000);
            // Monthly slips are two four-character groups joined by a hyphen, unlike the single
            // group used for the budget invoice.
            var slipNumber = _fake.AlphaNumeric(4).ToUpper() + "-" + _fake.AlphaNumeric(4).ToUpper();
            yield return new Invoice
            {
                Name = concept,
                AccountBookId = organizationAccountBookId,
                DueOn = month,
                CreatedOn = month,
                Number = slipNumber,
                CreatedBy = staff.AccountId,
                EditedBy = staff.AccountId,
                Amount = new()
                {
                    Value = fee,
                    Country = culture.Country,
                    Currency = culture.Currency
                },
                Installments = new()
                {
                    new Payment
                    {
                        // This payment carries the same fee as its invoice, so every monthly
                        // expense is settled in full.
                        Name = concept,
                        AccountBookId = organizationAccountBookId,
                        PaidOn = month,
                        CreatedOn = month,
                        Number = slipNumber + "-P1",
                        CreatedBy = staff.AccountId,
                        EditedBy = staff.AccountId,
                        State = ActionState.Approved,
                        Method = Randomizer.Random(_paymentMethods),
                        Amount = new()
                        {
                            Value = fee,
                            Country = culture.Country,
                            Currency = culture.Currency
                        }
                    }
                }
            };
        }
    }

    /// <summary>
    /// The methods that payments choose from at random.
    /// </summary>
    private static readonly PaymentMethod[] _paymentMethods =
    [
        PaymentMethod.Cash,
        PaymentMethod.Transfer,
        PaymentMethod.BankCard
    ];
}
