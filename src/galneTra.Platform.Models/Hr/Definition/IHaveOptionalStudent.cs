/*
 * Lets an entity carry an optional student link through a nullable id and a navigation.
 */
using galneTra.Platform.Models.Schools;
using galneTra.Academics.Models.Schools;

namespace galneTra.Platform.Models.Hr.Definition;

public interface IHaveOptionalStudent
{
    long? StudentId { get; set; }

    Student Student { get; set; }
}
