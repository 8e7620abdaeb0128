/*
 * Gender choices with localized Name labels; Default is -1, so Male is 0, Female 1 and Others 2,
 * and an unset field holds Male.
 */
using Humanizer;
using Lang = galneTra.Platform.Geo.Standard.Lang;
using DisplayAttribute = System.ComponentModel.DataAnnotations.DisplayAttribute;

namespace galneTra.Platform.Models.Shared.Enums
{
    public enum Gender
    {
        [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Default))]Default = -1,
        [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Male))]Male,
        [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Female))]Female,
        [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Others))] Others
    }
}
