/*
 * Chat entity with a name, an optional school and three channel flags.
 */
using galneTra.Platform.Models.Schools;

namespace galneTra.Platform.Models.Social;

/// <summary>
/// NotMapped keeps the class out of the EF model, so it has no table.
/// </summary>
[NotMapped]
public class Chat : RootEntity<Chat>, IHaveName
{
    /// <inheritdoc/>
    public string Name { get; set; }

    /// <inheritdoc cref="School"/>
    public long? SchoolId { get; set; }

    public bool OnSmsChannel { get; set; }

    public bool OnEmailChannel { get; set; }

    public bool OnSmartChannel { get; set; }

    #region Navigation Properties

    public virtual School School { get; set; }

    #endregion

}
