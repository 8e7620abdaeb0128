/*
 * Form record for one salary line of a paycheck: staff, optional discipline and group, amount and
 * type, with optional worked time, percentage and hourly pay.
 */
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Identifier;
using System;

namespace galneTra.Academics.ViewModels.Hr;

public record SalaryCreateForm : SalaryUpdateForm
{
    public Id StaffId { get; set; }
    public Id? DisciplineId { get; set; }
    public Id? GroupId { get; set; }
    public MoneyModel Amount { get; set; }
    public SalaryType SalaryType { get; set; }
    public TimeSpan? Worked { get; set; }
    public double? Percentage { get; set; }
    public MoneyModel HourPay { get; set; }
    /// <summary>
    /// Starts true, so each new line counts as selected until cleared.
    /// </summary>
    public bool Selected { get; set; } = true;
}
