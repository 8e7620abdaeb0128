/*
 * Base entity whose school link is optional, for records that may or may not belong to a school.
 */
#nullable enable
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Academics.Models.Schools;

public abstract class OptionalSchoolEntity<T> : RootEntity<T> where T : class, IHaveId
{
    public long? SchoolId { get; set; }
    /// <summary>
    /// Stays null whenever SchoolId is null.
    /// </summary>
    public virtual School? School { get; set; } = null!;
}
