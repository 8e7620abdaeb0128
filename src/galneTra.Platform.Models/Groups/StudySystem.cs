/*
 * Tells whether study is organised per class, labelled Traditional, or per module, labelled
 * Modular, through Lang keys.
 */
namespace galneTra.Platform.Models.Groups;

public enum StudySystem
{
    [System.ComponentModel.DataAnnotations.Display(Description = "Traditional", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    PerClass,
    [System.ComponentModel.DataAnnotations.Display(Description = "Modular", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    PerModule
}
