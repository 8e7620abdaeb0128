/*
 * Classifies terms for Term.TermType, with localized descriptions.
 */
using System.ComponentModel.DataAnnotations;
using Res = galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.Platform.Models.Campaigns.Enums;

/// <summary>
/// No explicit values, so the members run 0 to 2 in order; EF Core stores enums as integers by
/// default, so reordering them would change what saved rows mean.
/// </summary>
public enum TermType: int
{
    [Display(Description = "Curricular", ResourceType = typeof(Res))]
    Curricular,

    [Display(Description = "Extra_Curricular", ResourceType = typeof(Res))]
    ExtraCurricular,

    [Display(Description = "Special", ResourceType = typeof(Res))]
    Special
}
