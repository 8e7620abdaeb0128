/*
 * Read model of a paycheck that adds paid status, total and loaded staff and payment models to the
 * create form.
 */
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.ViewModels.Finance;
using galneTra.Platform.ViewModels.Hr.Staffs;
using System.Collections.ObjectModel;

namespace galneTra.Academics.ViewModels.Hr;

public record PaycheckModel : PaycheckCreateForm
{
    public bool IsPaid { get; set; }
    public MoneyModel Total { get; set; }
    public StaffModel Staff { get; set; }
    public PaymentModel Payment { get; set; }
    /// <summary>
    /// Hides the inherited Salaries again, so it holds SalaryModel items apart from the create
    /// form's list.
    /// </summary>
    public new ObservableCollection<SalaryModel> Salaries { get; set; } = [];
}
