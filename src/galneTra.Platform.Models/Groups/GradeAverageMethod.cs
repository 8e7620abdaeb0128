/*
 * Selects how grades are combined, as a plain average or as a GPA. The labels use Display Name
 * keys on Lang.
 */
namespace galneTra.Platform.Models.Groups;

public enum GradeAverageMethod
{
    [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang), Name = "Average")]
    Avg,
    [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang), Name = "Gpa")]
    Gpa
}
