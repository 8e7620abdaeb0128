/*
 * Lets an entity carry an optional staff link through a nullable id and a navigation.
 */
using galneTra.Platform.Models.Hr;

namespace galneTra.Platform.Models.Hr.Definition;

public interface IHaveOptionalStaff
{
    long? StaffId { get; set; }

    Staff Staff { get; set; }
}
