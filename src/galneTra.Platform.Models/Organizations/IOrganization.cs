using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Platform.Models.Organizations;

/// <summary>
///   Define a base structure for <see cref="Organization"/>.<br/>
///   This entity is based on Code-First Approach
/// </summary>
/// <seealso cref="IHaveId"/>
/// <see cref="Organization"/>
public interface IOrganization : IHaveId
{
    /// <summary>
    /// Represent the Name of the Organization.<br/>
    /// Force to Fill in
    /// </summary>
    string Name { get; set; }
}
