/*
 * Registers the HR maps between entities, view models and create/update forms. The paycheck map
 * derives paid state and total, then composes a multi-line description once the members are
 * mapped.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.ViewModels.Hr.Paychecks.Forms;
using galneTra.Platform.ViewModels.Hr.Salaries.Forms;
using galneTra.Platform.ViewModels.Hr.Staffs.Forms;
using galneTra.Platform.ViewModels.Hr.Jobs.Forms;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using Models = galneTra.Platform.Models;

namespace galneTra.Platform.ViewModels.Hr;

public class ModelMapper : ModelMap
{
    public ModelMapper()
    {
        Map<Models.Hr.Paycheck, CreatePaycheckForm, UpdatePaycheckForm>()
            .Map<Models.Hr.Paycheck, Paychecks.PaycheckModel>(map =>
            {
                // A payment counts only while it is not soft-deleted, so a payment with DeletedOn
                // set leaves the paycheck unpaid.
                map.ForMember(e => e.IsPaid, e => e.MapFrom(v => v.Payment != null && v.Payment.DeletedOn == null));
                // For example, salaries of 300 and 200 give a total of 500.
                map.ForMember(e => e.Total, e => e.MapFrom(v => v.Salaries.Sum(s => s.Amount)));
                // Runs after member mapping, so item.IsPaid is already set when it is tested here.
                map.AfterMap((paycheck, item) =>
                {
                    item.Description = item.IsPaid ? string.Format(Lang.Paid_by__0_C2_, paycheck.Payment?.Amount) + Environment.NewLine : string.Empty;
                    // A null PayDay falls back to the default DateTime.
                    item.Description += string.Format(Lang._0__1_From__2_D_, paycheck.Name, Environment.NewLine, paycheck.PayDay.GetValueOrDefault());

                    // Everything below is added only for paid paychecks.
                    if (item.IsPaid && paycheck.Payment != null)
                    {
                        item.Description += string.Format(Lang._0_By__1__on_the__2_, Environment.NewLine,
                           paycheck.Staff.Account.FullName, paycheck.Payment?.CreatedOn.ToShortDate());

                        // A transfer and a cheque each add their own number line, and the
                        // reference line below is added for every paid method.
                        if (paycheck.Payment?.Method == Models.Economat.Enums.PaymentMethod.Virement)
                            item.Description += string.Format(Lang.ModelMapper__0_Transfer_number__1_, Environment.NewLine, paycheck.Payment?.Number);

                        if (paycheck.Payment?.Method == Models.Economat.Enums.PaymentMethod.Cheque)
                            item.Description += string.Format(Lang._0_Cheque_number_1_, Environment.NewLine, paycheck.Payment?.Number);

                        item.Description += string.Format(Lang._0_Reference_number__1_, Environment.NewLine, paycheck.Payment?.Number);
                        // Salaries are listed highest amount first, and only for paid paychecks.
                        item.Salaries = item.Salaries.OrderByDescending(e => e.Amount).ToObservableCollection();
                    }
                });
            });

        // Each remaining entity maps to its model and its create and update forms.
        Map<Models.Hr.Salary, Salaries.SalaryModel, CreateSalaryForm, UpdateSalaryForm>();
        Map<Models.Hr.Staff, Staffs.StaffModel, CreateStaffForm, UpdateStaffForm>();
        Map<Models.Hr.JobPosition, Jobs.JobPositionModel, CreateJobPositionForm, UpdateJobPositionForm>();
    }
}
