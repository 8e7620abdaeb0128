/*
 * Lists how a salary is scaled (a fixed salary, hours taught, or a percentage of group income),
 * each shown by a localized description from R.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Shared.Enums;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.ViewModels.Hr;

/// <summary>
/// Salary scale types
/// </summary>
public enum SalaryType
{
    [Display(Description = nameof(R.Salary), ResourceType = typeof(R))]  
    SalaryOnly,

    [Display(Description = nameof(R.Hours_Taught), ResourceType = typeof(R))]  
    HoursTaught,

    [Display(Description = nameof(R.Group_Income_Percentage), ResourceType = typeof(R))]  
    GroupIncomePercentage
}
