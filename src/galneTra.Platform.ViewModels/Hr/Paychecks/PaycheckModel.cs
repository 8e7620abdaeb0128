/*
 * Display model for a paycheck, adding paid state, total, staff member, payment and the salary
 * lines on top of the creation form.
 */
using galneTra.Platform.Models.Shared;
using galneTra.Platform.ViewModels.Finances.Payments;
using galneTra.Platform.ViewModels.Hr.Paychecks.Forms;
using galneTra.Platform.ViewModels.Hr.Salaries;
using galneTra.Platform.ViewModels.Hr.Staffs;
using System.Collections.ObjectModel;
namespace galneTra.Platform.ViewModels.Hr.Paychecks;

public record PaycheckModel : CreatePaycheckForm
{
    public PaycheckModel()
    {
        // Starts as an empty observable list, so bound views can react as salary lines are added
        // or removed.
        Salaries = new ObservableCollection<SalaryModel>();
    }

    public bool IsPaid { get; set; }

    public MoneyModel Total { get; set; } = null!;

    public StaffModel Staff { get; set; } = null!;

    public PaymentModel Payment { get; set; } = null!;

    public ObservableCollection<SalaryModel> Salaries { get; set; }
}
