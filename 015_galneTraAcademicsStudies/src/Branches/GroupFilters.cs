using Microsoft.AspNetCore.Mvc;

namespace galneTra.Academics.Studies.Branches;

/// <summary>
/// Query of GroupController.Index: the school whose tracks are listed and an optional campaign.
/// </summary>
public record FilterForm
{
    public Id? SchoolId { get; set; }
    public Id? CampaignId { get; set; }
}

/// <summary>
/// Query of GroupController.GetAsync: the track whose groups are listed.
/// </summary>
public record GroupFilter
{
    public Id? TrackId { get; set; }
}

/// <summary>
/// Query of GroupController.Paginate: the staff member whose groups are listed and an optional
/// campaign.
/// </summary>
public record GroupIdFilter
{
    public Id? CampaignId { get; set; }
    public Id? StaffId { get; set; }
}

/// <summary>
/// Binds the filter from the query string; ids the client leaves out stay empty (null).
/// </summary>
[AttributeUsage(AttributeTargets.Parameter)]
public class EmptyGroupIdDefaultAttribute : FromQueryAttribute;
