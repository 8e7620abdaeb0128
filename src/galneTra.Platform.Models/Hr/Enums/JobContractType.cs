/*
 * Classifies the kind of employment contract, with labels read from Display Name keys on Lang.
 */
namespace galneTra.Platform.Models.Hr.Enums;

public enum JobContractType
{
    /// <summary>
    /// Default is 0, so a contract type left unset reads as Default rather than as FullTime. The
    /// remaining members follow in order, up to Other at 6.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Display(Name = "Default", ResourceType = typeof(Geo.Standard.Lang))]
    Default,
    [System.ComponentModel.DataAnnotations.Display(Name = "FullTime", ResourceType = typeof(Geo.Standard.Lang))]
    FullTime,
    [System.ComponentModel.DataAnnotations.Display(Name = "PartTime", ResourceType = typeof(Geo.Standard.Lang))]
    PartTime,
    [System.ComponentModel.DataAnnotations.Display(Name = "Contract", ResourceType = typeof(Geo.Standard.Lang))]
    Contract,
    [System.ComponentModel.DataAnnotations.Display(Name = "Internship", ResourceType = typeof(Geo.Standard.Lang))]
    Internship,
    [System.ComponentModel.DataAnnotations.Display(Name = "Temporary", ResourceType = typeof(Geo.Standard.Lang))]
    Temporary,
    [System.ComponentModel.DataAnnotations.Display(Name = "Other", ResourceType = typeof(Geo.Standard.Lang))]
    Other
}
