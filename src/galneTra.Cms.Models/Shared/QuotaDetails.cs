/*
 * Entity for one quota rule: an optional maximum number of units over an optional time span.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Cms.Models.Shared;

public class QuotaDetails : RootEntity<QuotaDetails>
{
    public int? MaxUnits { get; set; } = default!;
    public TimeSpan? TimeSpan { get; set; } = default!;
}
