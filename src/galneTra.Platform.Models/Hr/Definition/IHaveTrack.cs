/*
 * Exposes a read-only track key whose type the implementing record chooses.
 */
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Indentifier;


namespace galneTra.Platform.Models.Hr.Definition;
public interface IHaveTrack<TKey>
{
    TKey TrackId { get; }
}
