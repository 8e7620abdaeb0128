using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.Standard.Models.Processing;

/// <summary>
/// Represents an action priority; a common approach; low, normal, high.
/// </summary>
public enum ActionPriority
{
    /// <summary>
    /// The values are implicit: Low is 0, Normal is 1 and High is 2. An unset value therefore reads
    /// as Low.
    /// </summary>
    [Display( ResourceType = typeof( Lang ), Name = nameof( Lang.Low ) )]
    Low,
    [Display( ResourceType = typeof( Lang ), Name = nameof( Lang.Normal ) )]
    Normal,
    [Display( ResourceType = typeof( Lang ), Name = nameof( Lang.High ) )]
    High
}
