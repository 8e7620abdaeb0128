/*
 * Registers AutoMapper mappings for pay entities: a paycheck to its create, update and read forms,
 * and a salary to its forms. For the paycheck read model, IsPaid is derived from the payment.
 * After mapping, a multi-line description is built, and the salaries are sorted by amount when the
 * paycheck is paid.
 */
using AutoMapper;
using galneTra.Academics.ViewModels.Hr;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace galneTra.Academics.Models.Hr
{
    public class ModelMapper : Platform.Standard.Models.ModelMap
    {
        public ModelMapper()
        {
            Map<Paycheck, PaycheckCreateForm, PaycheckUpdateForm>().Map<Paycheck, PaycheckModel>(e =>
            {
                // Paid means a payment exists and is not soft-deleted, so a deleted payment counts
                // as unpaid.
                _ = e.ForMember(e => e.IsPaid, f => f.MapFrom(f => f.Payment != null && f.Payment.DeletedOn == null));
                _ = e.ForMember(e => e.Total, f => f.MapFrom(f => f.Total));
                // AfterMap runs once every member is mapped, so IsPaid and Salaries already hold
                // their mapped values here.
                _ = e.AfterMap((paycheck, item) =>
                {
                    // The paid amount comes first and the name and pay day are appended after it.
                    item.Description = item.IsPaid ? string.Format(R.Paid_by__0_C2_, paycheck.Payment?.Amount) + Environment.NewLine : string.Empty;
                    item.Description += string.Format(R._0__1_From__2_D_, paycheck.Name, Environment.NewLine, paycheck.PayDay.GetValueOrDefault());

                    if (item.IsPaid && paycheck.Payment is not null)
                    {
                        // Reads paycheck.Staff.Account without null checks, so Staff and its
                        // Account must be loaded; Staff is auto-included by Paycheck's
                        // configuration.
                        item.Description += string.Format(R._0_By__1__on_the__2_, Environment.NewLine, paycheck.Staff.Account.FullName, paycheck.Payment?.CreatedOn.ToShortDate());
                        if (paycheck.Payment?.Method == Platform.ViewModels.Finance.PaymentMethod.Transfer) item.Description += string.Format(R.ModelMapper__0_Transfer_number__1_, Environment.NewLine, paycheck.Payment?.Number);
                        if (paycheck.Payment?.Method == Platform.ViewModels.Finance.PaymentMethod.Check) item.Description += string.Format(R._0_Cheque_number_1_, Environment.NewLine, paycheck.Payment?.Number);
                        // The reference line is added for every paid paycheck, after any transfer
                        // or cheque line, and all three lines use the payment Number.
                        item.Description += string.Format(R._0_Reference_number__1_, Environment.NewLine, paycheck.Payment?.Number);
                        item.Salaries = [.. item.Salaries.OrderByDescending(e => e.Amount)];
                    }
                });
            });
            Map<Salary, SalaryModel, SalaryCreateForm, SalaryUpdateForm>();
        }
    }
}
