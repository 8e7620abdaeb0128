/*
 * Groups a school's campaigns and groups under one named section, with a required school link and
 * an optional description.
 */
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Models.Campaigns;

[Auditable]
public class Section : RootEntity<Section>, IHaveSchool<long>, IHaveName, IHaveDescription
{
    public long SchoolId { get; set; }
    /// <summary>
    /// Non-nullable in a nullable-enabled file, so EF Core maps Name as a required column while
    /// Description stays optional.
    /// </summary>
    public string Name { get; set; }
    public string? Description { get; set; }

    [ForeignKey("SchoolId")]
    public virtual Schools.School School { get; set; }

    #region Navigations
    /// <summary>
    /// Inverse of Campaign.Section; campaigns whose SectionId is null never appear here.
    /// </summary>
    public virtual ICollection<Campaign> Campaigns { get; set; } = new HashSet<Campaign>();
    public virtual ICollection<Groups.Group> Groups { get; set; } = new HashSet<Groups.Group>();
    #endregion
}
