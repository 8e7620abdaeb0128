/*
 * Creation form for a salary, tying it to a staff member and optionally to a discipline and group,
 * with amount, type, worked time, percentage and hourly pay.
 */
using galneTra.Platform.Models.Economat.Enums;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
namespace galneTra.Platform.ViewModels.Hr.Salaries.Forms;

public record CreateSalaryForm : UpdateSalaryForm
{
    public CreateSalaryForm()
    {
        // Every new salary form starts selected, and so does any SalaryModel built from it.
        Selected = true;
    }

    public Id StaffId { get; set; }

    public Id? DisciplineId { get; set; }

    public Id? GroupId { get; set; }

    public MoneyModel Amount { get; set; } = null!;

    public SalaryType SalaryType { get; set; }

    public TimeSpan? Worked { get; set; }

    public double? Percentage { get; set; }

    public MoneyModel HourPay { get; set; } = null!;

    public bool Selected { get; set; }
}
