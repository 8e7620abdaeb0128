using galneTra.Platform.Standard.Models;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Academics.Studies.Branches;

/// <summary>
/// Query of GroupController.Index (snake_case names, as QueryFilter): the school whose tracks are listed and an optional campaign.
/// </summary>
public record FilterForm
{
    [FromQueryCase(nameof(SchoolId))]
    public Id? SchoolId { get; set; }
    [FromQueryCase(nameof(CampaignId))]
    public Id? CampaignId { get; set; }
}

/// <summary>
/// Query of GroupController.GetAsync: the track whose groups are listed.
/// </summary>
public record GroupFilter
{
    [FromQueryCase(nameof(TrackId))]
    public Id? TrackId { get; set; }
}

/// <summary>
/// Query of GroupController.Paginate: the staff member whose groups are listed and an optional
/// campaign.
/// </summary>
public record GroupIdFilter
{
    [FromQueryCase(nameof(CampaignId))]
    public Id? CampaignId { get; set; }
    [FromQueryCase(nameof(StaffId))]
    public Id? StaffId { get; set; }
}

/// <summary>
/// Binds the filter from the query string; ids the client leaves out stay empty (null).
/// </summary>
[AttributeUsage(AttributeTargets.Parameter)]
public class EmptyGroupIdDefaultAttribute : FromQueryAttribute;
