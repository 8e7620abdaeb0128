/*
 * Picks whether a question is graded on all its answers together or option by option. AllSet is 0
 * and BySet is 1.
 */
namespace galneTra.Platform.Models.Examinations;

public enum GradeMethod
{
    [System.ComponentModel.DataAnnotations.Display(Description = "All_answers", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    AllSet,
    [System.ComponentModel.DataAnnotations.Display(Description = "By_option", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    BySet
}
