/*
 * Sets up AutoMapper mappings between finance entities and their view models and create/update
 * forms, all inside the constructor of a ModelMap subclass. The chained Map<Entity, CreateForm,
 * UpdateForm>().Map<Entity, Model>(...) calls register each entity's form and display mappings
 * together. Several display maps derive values after the member-by-member copy: paid totals, due
 * amounts and an Advancement ratio clamped to 0..1. Counts become Humanizer quantity strings, and
 * limits become localized labels.
 */
using System;
using System.Linq;

using AutoMapper;

using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Finance;
using galneTra.Platform.ViewModels.Organizations;

using Humanizer;

using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace galneTra.Academics.Models.Finance;

using Platform.Models.Finance.Payments;
using Platform.Models.Finance.Settings;
using Platform.Standard;
using Platform.Standard.Extensions;
using Platform.Standard.Models.Currencies;
using Platform.Standard.Models.Processing;

using ViewModels.Finances;
using ViewModels.Finances.Pricings;
using ViewModels.Finances.Pricings.Forms;
using ViewModels.Students;

using Resources = ViewModels.Resources;

public class ModelMapper : Platform.Standard.Models.ModelMap
{
    public ModelMapper() : base()
    {
        // MaxDepth applies to the whole Invoice-to-InvoiceModel map, not just Installments, so
        // nested invoice graphs stop after two levels.
        Map<Invoice, InvoiceCreateForm, InvoiceUpdateForm>()
            .Map<Invoice, InvoiceModel>(map =>
            {
                map.ForMember(e => e.AccountBookName, e => e.MapFrom(v => v.AccountBook.Name));
                map.ForMember(e => e.PaymentPlanName, e => e.MapFrom(v => v.PaymentPlan.Name));
                map.ForMember(e => e.Installments, e => e.MapFrom(v => v.Installments))
                .MaxDepth(2);
                map.AfterMap((invoice, model) =>
                {
                    // Only installments with no DeletedOn count as paid, so soft-deleted payments
                    // drop out of AmountPaid.
                    model.AmountPaid = invoice.Installments.Where(e => !e.DeletedOn.HasValue).Sum(e => e.Amount).ToModel();
                    try
                    {
                        var total = invoice.Amount?.Value ?? decimal.Zero;
                        var installment = model.AmountPaid?.Value ?? decimal.Zero;
                        // Advancement is set only when the invoice has a positive total, so a zero
                        // or missing amount never divides. A non-positive AmountDue counts as
                        // fully settled. Otherwise paid/total is clamped, e.g. 50 of 200 gives
                        // 0.25 and 250 of 200 gives 1.
                        if (total > decimal.Zero)
                        {
                            if(model.AmountDue <= 0)
                                model.Advancement = 1;
                            else
                                model.Advancement = (double)Math.Clamp(installment / total, decimal.Zero, decimal.One);
                        }
                    }
                    catch
                    {
                    }
                });
            });
        // EndsOn is the mapping time in UTC, so each mapping of the same school stamps a new
        // statement date.
        Map<Models.Schools.School, FinancialStatement>(map =>
        {
            map.ForMember(e => e.Name, e => e.MapFrom(v => Resources.R.Student_Account_Statement));
            map.ForMember(e => e.EndsOn, e => e.MapFrom(v => DateTimeOffset.UtcNow));
            map.ForMember(e => e.School, e => e.MapFrom(v => v));
            // This runs after Records has been mapped, so the totals come from the mapped records.
            // The ratio is computed only when Amount exceeds zero, e.g. 300 paid of 400 gives
            // 0.75.
            map.AfterMap((_, model) =>
            {
                model.Amount = model.Records.Sum(e => e.Amount);
                model.AmountPaid = model.Records.Sum(e => e.AmountPaid);
                if(model.Amount > MoneyModel.Zero)
                    model.Advancement = (double)Math.Clamp(model.AmountPaid.Value / model.Amount.Value, decimal.Zero, decimal.One);
            });
        });
        Map<Models.Schools.Student, FinancialStatement>(map =>
        {
            map.ForMember(e => e.Name, e => e.MapFrom(v => Resources.R.Student_Account_Statement));
            map.ForMember(e => e.EndsOn, e => e.MapFrom(v => DateTimeOffset.UtcNow));
            // The statement carries both the student's school and the student, and totals its
            // records the same way as the school statement.
            map.ForMember(e => e.School, e => e.MapFrom(v => v.School));
            map.ForMember(e => e.Student, e => e.MapFrom(v => v));
            map.AfterMap((_, model) =>
            {
                model.Amount = model.Records.Sum(e => e.Amount);
                model.AmountPaid = model.Records.Sum(e => e.AmountPaid);
                if(model.Amount > MoneyModel.Zero)
                    model.Advancement = (double)Math.Clamp(model.AmountPaid.Value / model.Amount.Value, decimal.Zero, decimal.One);
            });
        });

        Map<GroupPaymentPlan, GroupPaymentPlanCreateForm, GroupPaymentPlanUpdateForm>()
            .Map<GroupPaymentPlan, GroupPaymentPlanModel>(map =>
            {
                // This gives a display string rather than a number, e.g. three enrollments yields
                // "3 enrollments" and one yields "1 enrollment".
                map.ForMember(e => e.EnrollmentsCount, e => e.MapFrom(v => Lang.Enrollment.ToLower().ToQuantity(v.Group.Enrollments.Count(), ShowQuantityAs.Numeric)));
                map.AfterMap((_, model) =>
                {
                    // Amount counts only invoices due strictly before now, while AmountPaid sums
                    // every installment of every invoice on the mapped plan.
                    model.Amount = model.PaymentPlan.Invoices.Where(x => x.DueOn < DateTimeOffset.UtcNow).Sum(s => s.Amount);
                    model.AmountPaid = model.PaymentPlan.Invoices.Sum(s => s.Installments.Sum(x => x.Amount));
                });
            });
        Map<PaymentPlan, PaymentPlanCreateForm, PaymentPlanUpdateForm>()
            .Map<PaymentPlan, PaymentPlanModel>(map =>
            {
                map.ForMember(e => e.InvoiceCount, e => e.MapFrom(v => Lang.Invoice.ToLower().ToQuantity(v.Invoices.Count, ShowQuantityAs.Numeric)));
            });
        // Mapped straight from a plan, the enrollment count comes from Subscriptions and Amount
        // totals all invoices whatever their due date.
        Map<PaymentPlan, GroupPaymentPlanModel>(map =>
        {
            map.ForMember(e => e.Id, e => e.MapFrom(v => v.Id));
            map.ForMember(e => e.EnrollmentsCount, e => e.MapFrom(v => Lang.Enrollment.ToLower().ToQuantity(v.Subscriptions.Count, ShowQuantityAs.Numeric)));
            map.ForMember(e => e.Amount, e => e.MapFrom(v => v.Invoices.Sum(i => i.Amount)));
        });

        Map<Models.Schools.Student, GroupPaymentPlanModel>(map =>
        {
            map.ForMember(e => e.Student, e => e.MapFrom(v => v));
            // Fills the resource templates with the organization's name and email. The student's
            // School, Organization and Address must therefore be loaded before mapping.
            map.AfterMap((student, model) => model.Description = Resources.R.Paid_School_fees +
                string.Format(Resources.R.Make_all_cheques_payable_to__0_, student.School.Organization.Name) + string.Empty +
                string.Format(Resources.R.If_you_have_any_questions_concerning_this_invoice_contact_us_at__0__, student.School.Organization.Address.Email) + string.Empty +
                Resources.R.Thank_You_For_Your_Business_);
        });
        Map<Pricing, PricingCreateForm, PricingUpdateForm>()
            .Map<Pricing, PricingModel>(map =>
            {
                map.ForMember(e => e.AmountString, e => e.MapFrom(v => v.ToString(TriggerType.Subscription)));
                map.ForMember(e => e.LifeSpan, e => e.MapFrom(v => v.ToString(TriggerType.LifeSpan)));
                map.ForMember(e => e.Discount, e => e.Ignore());
                // Discount becomes the first entry of Discounts, or null when the pricing has
                // none.
                map.ForMember(e => e.Discount, e => e.MapFrom(v => v.Discounts.FirstOrDefault()));
            });
        Map<PricingLimit, PricingLimitModel>(map =>
        {
            // A null limit or int.MaxValue counts as unlimited and shows the pluralized name
            // followed by the unlimited text. Any other value fills the "up to" template, e.g. 5
            // with the lowercased plural name.
            map.ForMember(e => e.Name, e => e.MapFrom(v => v.Value == null || v.Value == int.MaxValue
                ? string.Format("{0} {1}", v.Name.GetName().Pluralize(false), Resources.R.Unlimited)
                : string.Format(Resources.R.Up_to__0___1_, v.Value, v.Name.GetName().Pluralize(false).ToLower())));
            map.ForMember(e => e.Description, e => e.MapFrom(v => v.Name.Description()));
            // Number names the limited entity kind, as on a plan read from a licence key (the licence
            // interceptor finds a limit by it).
            map.ForMember(e => e.Number, e => e.MapFrom(v => v.Name.ToString()));
        });
        Map<PricingAttribute, PricingAttributeModel>(map =>
        {
            map.ForMember(e => e.Name, e => e.MapFrom(v => v.Name));
            map.ForMember(e => e.Description, e => e.MapFrom(v => v.Description));
            map.ForMember(e => e.Number, e => e.MapFrom(v => v.Name.ToString()));
        });
        // An empty Percent maps to an empty string, and a value such as 10 shows as "-10%". This
        // map is registered with CreateMap directly, so it covers only the display direction.
        CreateMap<Discount, DiscountModel>().ForMember(e => e.Percent, e => e.MapFrom(v => v.Percent.IsEmpty() ? string.Empty : $"-{v.Percent}%"));
        Map<AccountBook, AccountBookCreateForm, AccountBookUpdateForm>()
            .Map<AccountBook, AccountBookModel>();
        Map<PaymentTransfer, PaymentTransferCreateForm, PaymentTransferUpdateForm>()
            .Map<PaymentTransfer, PaymentTransferModel>(map =>
            {
                // CreatedBy is left unmapped, so the model keeps its default unless set elsewhere.
                map.ForMember(e => e.CreatedBy, e => e.Ignore());
                map.ForMember(e => e.Amount, e => e.MapFrom(v => v.Amount));
                map.ForMember(e => e.Items, e => e.MapFrom(v => v.Items));
            });
        Map<Platform.Models.Organizations.LegalProfile, LegalProfileCreateForm, LegalProfileUpdateForm>()
            .Map<Platform.Models.Organizations.LegalProfile, LegalProfileModel>(map =>
            {
                // State is read through the profile's Approval and its Operation, so both must be
                // loaded for a meaningful value.
                map.ForMember(e => e.State, e => e.MapFrom(v => v.Approval.Operation.State));
            });
        Map<BankAccount, BankAccountCreateForm, BankAccountUpdateForm>()
            .Map<BankAccount, BankAccountModel>(map =>
            {
                // Bank account state comes from the Approbation record rather than from the
                // account itself.
                map.ForMember(e => e.State, e => e.MapFrom(v => v.Approbation.State));
            });
    }
}
