/*
 * Entity storing a PIN string, a security question and an answer, each nullable. Display
 * attributes take the field labels from the Lang resource class.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Models.Security.Identity
{
    public class SecurityPin : RootEntity<SecurityPin>
    {
        [Display(Name = nameof(Lang.CodePin), ResourceType = typeof(Lang))] public string? CodePinHash { get; set; }
        [Display(Name = nameof(Lang.SecurityPin), ResourceType = typeof(Lang))] public string? Question { get; set; }
        [Display(Name = nameof(Lang.SecurityPinAnswer), ResourceType = typeof(Lang))] public string? Answer { get; set; }
    }
}
