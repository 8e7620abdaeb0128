/*
 * Extends the privilege creation form with a name, a description and the three texts that
 * ModelMapper fills for the none, read and write levels.
 */
using System.ComponentModel.DataAnnotations;

using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Security.Privileges.Forms;

namespace galneTra.Platform.ViewModels.Security.Privileges
{
    public record PrivilegeModel : CreatePrivilegeForm, IHaveDescription, IPermission
    {
        [Display(Name = Lang.Name_label)]
        public string? Name { get; set; }

        [Display(Name = Lang.Description_label)]
        public string? Description { get; set; }
        /// <summary>
        /// NoneDisplay, WriteDisplay and ReadDisplay all reuse the description label.
        /// </summary>
        [Display(Name = Lang.Description_label)]
        public string? NoneDisplay { get; set; }

        [Display(Name = Lang.Description_label)]
        public string? WriteDisplay { get; set; }

        [Display(Name = Lang.Description_label)]
        public string? ReadDisplay { get; set; }
    }
}
