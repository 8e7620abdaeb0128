/*
 * Form record for creating a paycheck, adding the staff member, optional payment, pay period,
 * bonus and fine flags and salary line forms to the update form.
 */
using galneTra.Platform.Standard.Models.Identifier;
using System.Collections.ObjectModel;

namespace galneTra.Academics.ViewModels.Hr;

public record PaycheckCreateForm : PaycheckUpdateForm
{
    public Id StaffId { get; set; }
    public Id? PaymentId { get; set; }
    /// <summary>
    /// Declared with new, so it hides the inherited Salaries. Code that holds the object as the
    /// base type sees that other member, not this list.
    /// </summary>
    public new ObservableCollection<SalaryCreateForm> Salaries { get; set; } = [];
    /// <summary>
    /// Year and month of the paycheck PayrollService.CreateAsync creates.
    /// </summary>
    public int Year { get; set; }
    public byte Month { get; set; }
    public bool IncludeBonuses { get; set; }
    public bool IncludeFines { get; set; }
}
