/*
 * Adds a settable long OrganizationId to IRootEntity<T>, where T must be a class.
 */
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Platform.Models.Organizations;

public interface IOrganizationEntity<T> : IRootEntity<T> where T : class
{
    long OrganizationId { get; set; }
}
