/*
 * Marks a root entity as belonging to one staff member through a settable long StaffId.
 */
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Models.Groups;


namespace galneTra.Platform.Models.Schools
{
    public interface IStaffEntity : IRootEntity
    {
        long StaffId { get; set; }
    }
}
