using galneTra.Platform.Models.Sharing;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Models.Social;

/// <summary>
/// Represents a specific rating (of an unspecified type)
/// </summary>
public class Rating : RootEntity<Rating>
{

    /// <summary>
    /// Gets or sets the stars.
    /// </summary>
    public int Stars { get; set; }

    /// <summary>
    /// Gets or sets the comment.
    /// </summary>
    public string Comment { get; set; }
}
