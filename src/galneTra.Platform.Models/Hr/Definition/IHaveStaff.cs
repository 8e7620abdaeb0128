/*
 * Exposes a read-only staff key; IHaveStaffOptional is its settable, nullable long counterpart.
 */
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Indentifier;
using Microsoft.AspNetCore.Http;

namespace galneTra.Platform.Models.Hr.Definition;
public interface IHaveStaff<TKey>
{
    TKey StaffId { get; }
}
