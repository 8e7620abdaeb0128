/*
 * Lists the kinds of demand a candidate screening can set (a condition, a mark or a document),
 * each shown by a localized description from R.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Shared.Enums;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.ViewModels.Admissions.Enums;

/// <summary>
/// The types of conditions used on screening candidates
/// </summary>
public enum DemandType
{
    [Display(Description = nameof(R.Condition), ResourceType = typeof(R))]
    Condition,

    [Display(Description = nameof(R.Mark), ResourceType = typeof(R))]
    Mark,

    [Display(Description = nameof(R.Document), ResourceType = typeof(R))]
    Document
}
