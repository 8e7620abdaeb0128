/*
 * Kinds of employment contract, each shown by a label looked up in Lang under the key named in its
 * Display attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.Standard.Models.Hr.Enums;

/// <summary>
/// Represents a contract type
/// </summary>
public enum JobContractType
{
    /// <summary>
    /// Default is 0, which is the value a field of this enum holds when nothing has been assigned
    /// to it.
    /// </summary>
    [Display( Name = nameof( Lang.Default ), ResourceType = typeof( Lang ) )]
    Default = 0,

    [Display( Name = nameof( Lang.FullTime ), ResourceType = typeof( Lang ) )]
    FullTime = 1,

    [Display( Name = nameof( Lang.PartTime ), ResourceType = typeof( Lang ) )]
    PartTime = 2,

    [Display( Name = nameof( Lang.Contract ), ResourceType = typeof( Lang ) )]
    Contract = 3,

    [Display( Name = nameof( Lang.Internship ), ResourceType = typeof( Lang ) )]
    Internship = 4,

    [Display( Name = nameof( Lang.Temporary ), ResourceType = typeof( Lang ) )]
    Temporary = 5,

    /// <summary>
    /// Other is the highest value, 6, and the numbers run 0 to 6 with no gaps.
    /// </summary>
    [Display( Name = nameof( Lang.Other ), ResourceType = typeof( Lang ) )]
    Other = 6
}
