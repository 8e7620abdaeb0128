/*
 * Chooses how a staff member's pay is worked out: a fixed salary, the hours taught, or a
 * percentage of a group's income. The labels are Lang keys, and SalaryOnly is 0.
 */
namespace galneTra.Platform.Models.Economat.Enums;
public enum SalaryType
{
    [System.ComponentModel.DataAnnotations.Display(Description = "Salary", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    SalaryOnly,
    [System.ComponentModel.DataAnnotations.Display(Description = "Hours_Taught", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    HoursTaught,
    [System.ComponentModel.DataAnnotations.Display(Description = "Group_Income_Percentage", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    GroupIncomePercentage
}
