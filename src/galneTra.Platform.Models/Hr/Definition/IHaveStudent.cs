/*
 * Exposes a student key of the generic type; unlike most sibling key interfaces, it can also be
 * set.
 */
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Indentifier;
using Microsoft.AspNetCore.Http;

namespace galneTra.Platform.Models.Hr.Definition;
public interface IHaveStudent<TKey>
{
    TKey StudentId { get; set; }
}
