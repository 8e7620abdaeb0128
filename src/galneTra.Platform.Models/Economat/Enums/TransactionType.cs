/*
 * Marks a money movement as an expense or an income, and each Display description points at a
 * localized Lang resource.
 */
using System.ComponentModel.DataAnnotations;

using galneTra.Platform.Geo.Standard;
namespace galneTra.Platform.Models.Economat.Enums
{
    public enum TransactionType
    {
        [Display(Description = nameof(Lang.Expense), ResourceType = typeof(Lang))]
        Expense,

        [Display(Description = nameof(Lang.Income), ResourceType = typeof(Lang))]
        Income
    }
}
