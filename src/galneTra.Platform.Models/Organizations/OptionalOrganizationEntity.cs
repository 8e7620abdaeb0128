using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Models.Organizations;

/// <summary>
/// Represents an organization-specific entity that may optionally be associated with an organization.
/// </summary>
/// <typeparam name="T">The type of the entity this organization entity represents.</typeparam>
public abstract class OptionalOrganizationEntity<T> : RootEntity<T> where T : class, Standard.Models.Entities.IHaveId
{
    /// <summary>
    /// Gets or sets the unique identifier for the associated organization.
    /// </summary>
    public long? OrganizationId { get; set; }
}
