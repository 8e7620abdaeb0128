/*
 * Lists the value types a custom field can take, such as text, dates, numbers, choices and files.
 * Each has a Description naming a Lang resource that supplies its localized label.
 */
using System;
using Lang = galneTra.Platform.Geo.Standard.Lang;
using DisplayAttribute = System.ComponentModel.DataAnnotations.DisplayAttribute;

namespace galneTra.Platform.Models.Shared.Enums
{
    public enum AttributeType
    {
        /// <summary>
        /// Text is 0, so it is the value an unset field of this type holds.
        /// </summary>
        [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Text))] Text,
        [Display(ResourceType = typeof(Lang), Description = nameof(Lang.RichText))]RichText,
        [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Email))]Email,
        [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Link))]Link,
        [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Date))]Date,
        [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Time))]Time,
        [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Integer))]Integer,
        /// <summary>
        /// Boolean takes its label from the Yes_No resource rather than one named Boolean.
        /// </summary>
        [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Yes_No))]Boolean,
        [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Decimal))]Decimal,
        [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Dropdown))]Dropdown,
        [Display(ResourceType = typeof(Lang), Description = nameof(Lang.File))]File,
        [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Picture))]Picture,
    }
}
