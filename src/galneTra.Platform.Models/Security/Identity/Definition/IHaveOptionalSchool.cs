/*
 * Exposes a nullable school id that is read-only through this interface.
 */
namespace galneTra.Platform.Models.Security.Identity.Definition;

public interface IHaveOptionalSchool
{
    long? SchoolId { get; }
}
