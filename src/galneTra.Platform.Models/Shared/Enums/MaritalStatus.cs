/*
 * Default is -1, so Married is 0, Divorced 1 and Single 2; only Default has a label.
 */
using Lang = galneTra.Platform.Geo.Standard.Lang;
using DisplayAttribute = System.ComponentModel.DataAnnotations.DisplayAttribute;
using System;

namespace galneTra.Platform.Models.Shared.Enums;

public enum MaritalStatus
{
    [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Default))]Default = -1,
    Married,
    Divorced,
    Single
}
