/*
 * Registers AutoMapper mappings from finance payments, invoices and money values to their forms
 * and view models, all inside the constructor so they exist once the profile is loaded.
 * Payment-to-model mapping finishes in an after-map step that builds the human-readable
 * description and paid-by text.
 */
using System;
using AutoMapper;
using Humanizer;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Finance.Settings;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Finance;

namespace galneTra.Platform.Models.Finance
{
    public class ModelMapper : ModelMap
    {
        public ModelMapper()
        {
            Map<Payment, PaymentCreateForm, PaymentUpdateForm>()
                .Map<Payment, PaymentModel>(map => {
                    map.ForMember(e => e.AccountBookName, e => e.MapFrom(v => v.AccountBook.Name));
                    // CreatedBy is not mapped, so it keeps the model's default value.
                    map.ForMember(e => e.CreatedBy, e => e.Ignore());
                    map.ForMember(e => e.CreatedOn, e => e.MapFrom(v => v.CreatedOn));
                    map.ForMember(e => e.AmountString, e => e.MapFrom(v => v.Amount.FormattedValue()));
                    map.AfterMap((payment, model) => {
                        // Appends to whatever Description already holds, with the paid time shown
                        // relative to now by Humanizer.
                        model.Description += $"{Lang.Paid} {payment.CreatedOn.Humanize()}{Environment.NewLine}{Lang.Reference_Number} {payment.Number}";
                        // Missing PayPal details yield null, which the trailing ?? false turns
                        // into skipping the line, so the transfer number is added only when
                        // details exist and the invoice id is non-empty.
                        if(!payment.PayPalDetails?.InvoiceId.IsEmpty() ?? false)
                            model.Description += $"{Environment.NewLine}{Lang.Transfer_Number} {payment.PayPalDetails?.InvoiceId}";
                        if (!payment.BankDetails?.Name.IsEmpty() ?? false)
                            model.Description += $"{Environment.NewLine}{Lang.Bank} {payment.BankDetails?.Name}";
                        // Only an empty IsPaidBy is filled, giving text such as a "ddd dd MMM yy"
                        // date followed by the localized "at" word and an "HH:mm" time.
                        if (model.IsPaidBy.IsEmpty()) {
                            model.IsPaidBy = payment.Number;
                            model.IsPaidBy = $"{payment.CreatedOn.ToString("ddd dd MMM yy").Sentencize()} {Lang.at} {payment.CreatedOn.ToString("HH:mm")}";
                        }
                    });
                });
            CreateMap<Money, MoneyModel>()
                .ForMember(o => o.FormattedValue, m => m.MapFrom(s => s.ToString()));

            Map<Payment, Id>(map => { })
            .Map<Id, Payment>(map => { });
            // Invoices appear as payment rows with an empty Id, and InvoiceId carries the
            // invoice's own id.
            CreateMap<Invoice, PaymentModel>()
                .ForMember(e => e.Id, m => m.MapFrom(s => Id.Empty))
                .ForMember(e => e.Name, m => m.MapFrom(s => $"[{(s.PaymentPlan == null ? s.AccountBook.Name ?? Lang.Invoice : s.PaymentPlan.Name)}] {s.Name}"))
                .ForMember(e => e.AccountBookId, m => m.MapFrom(s => s.AccountBookId))
                .ForMember(e => e.InvoiceId, m => m.MapFrom(s => s.Id))
                .ForMember(e => e.Category, m => m.MapFrom(s => s.Name))
                .ForMember(e => e.AmountString, m => m.MapFrom(s => s.Amount.FormattedValue()))
                .ForMember(e => e.AccountBookName, m => m.MapFrom(s => s.AccountBook.Name))
                .ForMember(e => e.CreatedByName, m => m.MapFrom(s => s.AccountBook.Name));
        }
    }
}
