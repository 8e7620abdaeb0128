/*
 * Lists the kinds of answer a question accepts: yes or no, one choice among several, several
 * checked choices, or free text. They are numbered 0 to 3 in that order, and the labels come from
 * Lang keys.
 */
namespace galneTra.Platform.Models.Examinations;

public enum ReponseType
{
    [System.ComponentModel.DataAnnotations.Display(Description = "Yes_No", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Bool,
    [System.ComponentModel.DataAnnotations.Display(Description = "Multiple_choice__one_answer", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    OneChoice,
    [System.ComponentModel.DataAnnotations.Display(Description = "Multiple_choices__multiple_reponses", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Checks,
    [System.ComponentModel.DataAnnotations.Display(Description = "Text", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Text
}
