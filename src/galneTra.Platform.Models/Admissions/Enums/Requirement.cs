/*
 * Marks how an item is required, as bit flags that can be combined.
 */
using System.ComponentModel.DataAnnotations;
using Res = galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.Platform.Models.Admissions.Enums;

/// <summary>
/// Values are powers of two, so they combine: Compulsory | Additional is 5, and zero has no name.
/// </summary>
[Flags]
public enum Requirement: int
{
    [Display(Description = "Compulsory", ResourceType = typeof(Res))]
    Compulsory = 1,

    [Display(Description = "Optional", ResourceType = typeof(Res))]
    Optional = 2,

    [Display(Description = "Additional", ResourceType = typeof(Res))]
    Additional = 4
}
