namespace galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Entities;
using System.Text.Json.Serialization;


/// <summary>
/// Action run in this organization key
/// </summary>
public interface IHaveOrganization<out TKey>
{
    /// <summary>
    /// Covariant, read-only key for the organization the action runs in.
    /// </summary>
    TKey OrganizationId { get; }
}

public interface IHaveOrganization : IHaveOrganization<long>
{
}
