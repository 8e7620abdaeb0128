/*
 * Selects whether grades are shown as numbers or as letters. Numeric is 0, so it is the default
 * value of the type.
 */
namespace galneTra.Platform.Models.Groups;

public enum GradeRepresentation
{
    [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang), Name = "Numeric")]
    Numeric,
    [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang), Name = "Alphabetical")]
    Alpha
}
