/*
 * Exposes a read-only group key, typed by the generic parameter.
 */
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Indentifier;
using Microsoft.AspNetCore.Http;

namespace galneTra.Platform.Models.Hr.Definition;
public interface IHaveGroup<TKey>
{
    TKey GroupId { get; }
}
