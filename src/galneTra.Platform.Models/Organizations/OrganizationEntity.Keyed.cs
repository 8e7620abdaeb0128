using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Platform.Models.Organizations;

/// <summary>
/// Base for entities that always belong to one organization; the key type is generic so the
/// identifier can be a nullable or other key where the derived entity needs it.
/// </summary>
public abstract class OrganizationEntity<TEntity, TKey> : RootEntity<TEntity>, IHaveOrganization<TKey> where TEntity : class, IHaveId
{
    /// <summary>
    /// Gets or sets the unique identifier for the organization associated with this entity.
    /// </summary>
    public TKey OrganizationId { get; set; }
}
