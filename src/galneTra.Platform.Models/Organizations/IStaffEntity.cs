using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Platform.Models.Organizations;

/// <summary>
/// Interface for Staff Entity
/// </summary>
public interface IStaffEntity : IRootEntity
{
    /// <summary>
    /// Staff ID
    /// </summary>
    long StaffId { get; set; }
}
