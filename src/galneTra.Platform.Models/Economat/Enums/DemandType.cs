/*
 * Selects which kind of demand an EntranceRule makes: a condition, a mark or a document.
 * Condition, at zero, is what an unset field holds.
 */
using System.ComponentModel.DataAnnotations;
using Res = galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.Platform.Models.Economat.Enums;

public enum DemandType: int
{
    [Display(Description = "Condition", ResourceType = typeof(Res))]
    Condition = 0,

    [Display(Description = "Mark", ResourceType = typeof(Res))]
    Mark = 1,

    [Display(Description = "Document", ResourceType = typeof(Res))]
    Document = 2
}
