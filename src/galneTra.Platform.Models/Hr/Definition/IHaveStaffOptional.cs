/*
 * Holds a settable long staff key that is null when no staff applies.
 */
using Microsoft.AspNetCore.Http;


namespace galneTra.Platform.Models.Hr.Definition;
public interface IHaveStaffOptional
{
    long? StaffId { get; set; }
}
