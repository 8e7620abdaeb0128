/*
 * Registers the AutoMapper maps between finance entities and their view models and forms, all
 * inside the constructor, so every map exists once the mapper is built. Money figures that are
 * derived are worked out in AfterMap hooks. An invoice item totals its installments into paid and
 * remaining amounts and a progress ratio. A school or student statement then totals its records
 * the same way. Payment, pricing, limit and discount maps also build localized display text from
 * Lang resources and Humanizer.
 */
using AutoMapper;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Finances.BankAccounts;
using galneTra.Platform.ViewModels.Finances.BankAccounts.Forms;
using galneTra.Platform.ViewModels.Finances.BankTransfers;
using galneTra.Platform.ViewModels.Finances.BankTransfers.Forms;
using galneTra.Platform.ViewModels.Finances.InvoiceItems;
using galneTra.Platform.ViewModels.Finances.InvoiceItems.Forms;
using galneTra.Platform.ViewModels.Finances.Invoices;
using galneTra.Platform.ViewModels.Finances.Invoices.Forms;
using galneTra.Platform.ViewModels.Finances.Payments;
using galneTra.Platform.ViewModels.Finances.Payments.Forms;
using galneTra.Platform.ViewModels.Finances.Pricings;
using galneTra.Platform.ViewModels.Finances.Pricings.Forms;
using galneTra.Platform.ViewModels.Schools;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Students;
using Humanizer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace galneTra.Platform.ViewModels.Finances;

public class ModelMapper : Standard.Models.ModelMap
{
	public ModelMapper()
	{
		Map<InvoiceItem, CreateInvoiceItemForm, UpdateInvoiceItemForm>()
		.Map<Models.Economat.InvoiceItem, ViewModels.Finances.InvoiceItems.InvoiceItemModel>(map =>
		{
			map.ForMember<string>(e => e.AmountString, e => e.MapFrom(v => v.Amount.FormattedValue()));
			map.ForMember<string>(e => e.PlanName, e => e.MapFrom(v => v.Plan.Name));
			map.AfterMap((invoiceItem, model) =>
			{
				// Installments with a DeletedOn value are left out, so only live payments count
				// toward the paid amount.
				model.PaidAmount = invoiceItem.Installments
				   .Where(e => !e.DeletedOn.HasValue)
				   .Sum(e => e.Amount)
				   .ToModel();
				// If any step in this block throws, the assignments after it are skipped and the
				// mapping still finishes, keeping whatever values were already set.
				try
				{
					model.RemainedAmount = (Models.Shared.MoneyModel)invoiceItem.Amount - model.PaidAmount;

					// The guard keeps the division below from running on a zero or negative
					// amount, and Advancement then keeps its earlier value.
					if (invoiceItem.Amount > Money.Zero)
					{
						// Progress is paid divided by amount, clamped to the range 0 to 1. For
						// example, 150 paid on 200 gives 0.75, and 250 paid on 200 clamps to 1.
						model.Advancement = (double)decimal.Clamp(model.PaidAmount.Value / invoiceItem.Amount?.Value ?? default, decimal.Zero, decimal.One);
					}

					model.PaidAmountString = model.PaidAmount?.ToString();

					model.RemainedAmountString = model.RemainedAmount?.ToString();
				}
				catch { }
			});
		});

		// The statement's EndsOn is the UTC time at which the mapping runs, not a date taken from
		// the school.
		Map<School, FinancialStatement>(map =>
		{
			map.ForMember<string>(e => e.Name, e => e.MapFrom(v => Lang.Student_Account_Statement));
			map.ForMember<DateTimeOffset?>(e => e.EndsOn, e => e.MapFrom(v => DateTimeOffset.UtcNow));
			map.ForMember<SchoolModel>(e => e.School, e => e.MapFrom(v => v));
			map.AfterMap((_, model) =>
			{
				// Totals are summed from whatever Records holds after the member mapping. Progress
				// comes from the overall totals rather than from an average of each record's
				// progress. For example, records of 100 fully paid and 300 unpaid give 0.25.
				model.Amount = model.Records.Sum(e => e.Amount);
				model.PaidAmount = model.Records.Sum(e => e.PaidAmount);
				model.RemainedAmount = model.Records.Sum(e => e.RemainedAmount);

				if (model.Amount > Models.Shared.MoneyModel.Zero)
				{
					model.Advancement = (double)decimal.Clamp(model.PaidAmount.Value / model.Amount.Value, decimal.Zero, decimal.One);
				}
			});
		});

		// This works like the school statement, and it also fills Student and takes School from
		// the student's own school.
		Map<Student, FinancialStatement>(map =>
		{
			map.ForMember<string>(e => e.Name, e => e.MapFrom(v => Lang.Student_Account_Statement));
			map.ForMember<DateTimeOffset?>(e => e.EndsOn, e => e.MapFrom(v => DateTimeOffset.UtcNow));
			map.ForMember<SchoolModel>(e => e.School, e => e.MapFrom(v => v.School));
			map.ForMember<StudentModel>(e => e.Student, e => e.MapFrom(v => v));
			map.AfterMap((_, model) =>
			{
				model.Amount = model.Records.Sum(e => e.Amount);
				model.PaidAmount = model.Records.Sum(e => e.PaidAmount);
				model.RemainedAmount = model.Records.Sum(e => e.RemainedAmount);

				if (model.Amount > Models.Shared.MoneyModel.Zero)
				{
					model.Advancement = (double)decimal.Clamp(model.PaidAmount.Value / model.Amount.Value, decimal.Zero, decimal.One);
				}
			});
		});

		Map<Models.Economat.Payment, CreatePaymentForm, UpdatePaymentForm>()
		.Map<Models.Economat.Payment, ViewModels.Finances.Payments.PaymentModel>(map =>
		{
			// MaxDepth(3) stops the nested Item mapping after three levels, so a payment, its item
			// and that item's own links cannot expand without end.
			map.ForMember(e => e.Item, e => e.MapFrom(v => v.Item)).MaxDepth(3);
			// CreatedBy is ignored here and left for the caller to fill.
			map.ForMember<AccountModel>(e => e.CreatedBy, e => e.Ignore());
			map.ForMember<DateTime>(e => e.CreatedOn, e => e.MapFrom(v => v.CreatedOn));
			map.ForMember<string>(e => e.AmountString, e => e.MapFrom(v => v.Amount.FormattedValue()));
			map.AfterMap((payment, model) =>
			{
				// The += appends, so any Description already mapped from the payment is kept and
				// the paid time and reference number follow it.
				model.Description += $"{Lang.Paid} {payment.CreatedOn.Humanize()}{Environment.NewLine}{Lang.Extensions_N_Reference_} {payment.Number}";
				// Comparing with false also skips the block when PayPalDetails is null, because
				// the null-conditional result is then null and not false.
				if (payment.PayPalDetails?.InvoiceId.IsEmpty() == false)
				{
					model.Description += $"{Environment.NewLine}{Lang.Transfer_Number} {payment.PayPalDetails?.InvoiceId}";
				}
				if (payment.BankDetails?.Name.IsEmpty() == false)
				{
					model.Description += $"{Environment.NewLine}{Lang.Bank} {payment.BankDetails?.Name}";
				}
				// When no payer text was mapped, the creation date and time are shown instead,
				// written in the current culture's day and month names.
				if (model.IsPaidBy.IsEmpty())
				{
					model.IsPaidBy = $"{payment.CreatedOn.ToString("ddd dd MMM yy").Sentencize()} {Lang.at} {payment.CreatedOn.ToString("HH:mm")}";
				}
			});
		});

		Map<BillingPlan, CreateBillingPlanForm, UpdateBillingPlanForm>()
		.Map<BillingPlan, BillingPlanModel>(map =>
		{
			// Enrollments are counted across every group that uses the plan.
			map.ForMember<int>(e => e.EnrollmentsCount, e => e.MapFrom(v => v.Groups.Sum(s => s.Enrollments.Count())));
			map.ForMember<ObservableCollection<InvoiceItemModel>>(e => e.Items, e => e.MapFrom(v => v.Items.OrderBy(s => s.DueOn)));
			// Only items already due before now count toward Amount and PaidAmount, while Items
			// still lists every item ordered by DueOn. For example, items of 100 due last month
			// and 100 due next month give an Amount of 100.
			map.ForMember<Models.Shared.MoneyModel>(e => e.Amount, e => e.MapFrom(v => v.Items.Where(x => x.DueOn < DateTimeOffset.UtcNow).Sum(s => s.Amount)));
			map.ForMember<Models.Shared.MoneyModel>(e => e.PaidAmount, e => e.MapFrom(v => v.Items.Where(x => x.DueOn < DateTimeOffset.UtcNow).Sum(s => s.Installments.Sum(x => x.Amount))));
		});

		// Id, campaign, name, count and items all come from the wrapped Plan. Amount and
		// PaidAmount are not set by this map.
		Map<GroupBillingPlan, BillingPlanModel>(map =>
		{
			map.ForMember(e => e.Id, e => e.MapFrom(v => v.Plan.Id));
			map.ForMember(e => e.CampaignId, e => e.MapFrom(v => v.Plan.CampaignId));
			map.ForMember(e => e.Name, e => e.MapFrom(v => v.Plan.Name));
			map.ForMember<int>(e => e.EnrollmentsCount, e => e.MapFrom(v => v.Plan.Groups.Sum(s => s.Enrollments.Count())));
			map.ForMember<ObservableCollection<InvoiceItemModel>>(e => e.Items, e => e.MapFrom(v => v.Plan.Items.OrderBy(s => s.DueOn)));
		});

		Map<Student, BillingPlanModel>(map =>
		{
			map.ForMember<StudentModel>(e => e.Student, e => e.MapFrom(v => v));
			map.AfterMap((student, model) =>
			{
				// The school's name and its address email are formatted into the localized payment
				// note.
				model.Description =
				Lang.Paid_School_fees +
				string.Format(Lang.Make_all_cheques_payable_to__0_, student.School.Name) +
				string.Empty +
				string.Format(Lang.If_you_have_any_questions_concerning_this_invoice_contact_us_at__0__, student.School.Address.Email) +
				string.Empty +
				Lang.Thank_You_For_Your_Business_;
			});
		});

		Map<Pricing, CreatePricingForm, UpdatePricingForm>()
		.Map<Models.Economat.Pricing, PricingModel>(map =>
		{
			// A null amount shows the contact text and a zero amount shows the free text. Any
			// other amount is shown formatted, followed by a slash and the humanized, lower-cased
			// interval when TimeSpan is set.
			map.ForMember<string>(e => e.AmountString, e => e.MapFrom(v => v.Amount == null ? Lang.Contact_us : v.Amount.Value == 0 ? Lang.Free : $"{v.Amount.FormattedValue()}{(v.TimeSpan == null ? string.Empty : "/" + v.TimeSpan.ToTimeInterval().Humanize().ToLower())}"));
			map.ForMember<string>(e => e.LifeSpan, e => e.MapFrom(v => v.Amount == null || v.Amount.Value == 0 ? string.Empty : v.TimeSpan.ToTimeInterval().Humanize().ToLower()));
			map.ForMember<DiscountModel>(e => e.Discount, e => e.Ignore());
			// Both rules target Discount, and the later MapFrom is the one that applies: the first
			// discount, or null when there are none.
			map.ForMember<DiscountModel>(e => e.Discount, e => e.MapFrom(v => v.Discounts.FirstOrDefault()));
		});

		Map<PricingLimit, PricingLimitModel>(map =>
		{
			// A null Value gives the plural name followed by the unlimited text. Otherwise the "up
			// to" format receives the value and the lower-cased plural name.
			map.ForMember<string>(e => e.Name, e => e.MapFrom(v => v.Value == null ? $"{v.Name.GetName().Pluralize(false)} {Lang.Unlimited}" : string.Format(Lang.Up_to__0___1_, v.Value, v.Name.GetName().Pluralize(false).ToLower())));
			map.ForMember<string>(e => e.Description, e => e.MapFrom(v => v.Name.Description()));
			map.ForMember<string>(e => e.Number, e => e.MapFrom(v => v.Name.ToString()));
		});

		Map<PricingAttribute, PricingAttributeModel>(map =>
		{
			map.ForMember<string>(e => e.Name, e => e.MapFrom(v => v.Name));
			map.ForMember<string>(e => e.Description, e => e.MapFrom(v => v.Description));
			map.ForMember<string>(e => e.Number, e => e.MapFrom(v => v.Name.ToString()));
		});

		CreateMap<Money, Models.Shared.MoneyModel>()
		.ForMember(o => o.FormattedValue, o => o.MapFrom(s => s.ToString()));

		CreateMap<Discount, DiscountModel>()
		.ForMember(e => e.Percent, e => e.MapFrom(v => v.Percent.IsEmpty() ? string.Empty : $"-{v.Percent}%"));

		Map<BankAccount, CreateBankAccountForm, UpdateBankAccountForm>()
		.Map<BankAccount, BankAccountModel>(map =>
		{
			map.ForMember<string>(e => e.Name, e => e.MapFrom(v => v.Name));
		});

		Map<Models.Economat.BankTransfer, CreateBankTransferForm, UpdateBankTransferForm>()
		.Map<Models.Economat.BankTransfer, BankTransferModel>(map =>
		{
			map.ForMember<AccountModel>(e => e.CreatedBy, e => e.Ignore());
			// A transfer's amount is the sum of its payments' amounts.
			map.ForMember<Models.Shared.MoneyModel>(e => e.Amount, e => e.MapFrom(v => v.Items.Sum(s => s.Amount)));
			map.ForMember<ICollection<PaymentModel>>(e => e.Items, e => e.MapFrom(v => v.Items));
		})
		.Map<Models.Economat.Payment, Id>(map => map.ConvertUsing(v => v.Id))
		.Map<Id, Models.Economat.Payment>(map => map.ConvertUsing(v => v.From<Models.Economat.Payment>()));
	}
}
