/*
 * Exposes a read-only discipline key whose type the implementing record supplies.
 */
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Indentifier;
using Microsoft.AspNetCore.Http;

namespace galneTra.Platform.Models.Hr.Definition;
public interface IHaveDiscipline<TKey>
{
    TKey DisciplineId { get; }
}
