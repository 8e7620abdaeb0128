/*
 * Pairs read-only start and end times of one implementer-chosen type.
 */
namespace galneTra.Platform.Standard.Models.Definition.Dates;

public interface ITimeRange<TTime>
{
    TTime StartAt { get; }
    TTime EndsAt { get; }
}
