using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Students;

/// <summary>
/// For users that carry academic details. Implementations must expose them through a settable
/// Academics property.
/// </summary>
public interface IHaveAcademicDetails
{
    /// <summary>
    /// Get or sets the academic profiles of this user
    /// </summary>
    AcademicDetails Academics { get; set; }
}
