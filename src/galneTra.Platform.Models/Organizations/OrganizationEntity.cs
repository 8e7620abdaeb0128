using galneTra.Platform.Models.Organizations.Campaigns;

namespace galneTra.Platform.Models.Organizations;

/// <summary>
/// Represents an entity that is associated with a specific organization.
/// </summary>
/// <remarks>OrganizationEntity provides an organization identifier and navigation property for mapping entities
/// to their parent organization. Use this class as a base for domain models that require multi-tenant or organizational
/// context. Derived classes must specify the entity type for strong typing and navigation support.</remarks>
/// <typeparam name="TEntity">The type of the entity that extends OrganizationEntity. Must be a class that implements IHaveId.</typeparam>
public abstract class OrganizationEntity<TEntity> : OrganizationEntity<TEntity, long> where TEntity : class, Standard.Models.Entities.IHaveId
{
    /// <summary>
    /// Gets or sets the organization to which this instance belongs.
    /// </summary>
    public virtual Organization Organization { get; set; }
}
