/*
 * Holds a student's academic summary as a flat record of ids and display strings, each labelled by
 * a Lang resource key. The mapper's academics step fills only ExpiryDate, Campaign and CampaignId,
 * so the other members stay null after mapping.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Geo.Standard;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.ViewModels.Students;

public record AcademicDetails
{
    /// <see cref="galneTra.Platform.Models.Campaigns.Campaign"/>
    public Id? CampaignId { get; set; }

    /// <see cref="galneTra.Platform.Models.Campaigns.Track"/>
    public Id? TrackId { get; set; }

    /// <see cref="galneTra.Platform.Models.Groups.Group"/>
    public Id[]? GroupIds { get; set; }

	[Display(ResourceType = typeof(Lang), Name = "Campaign")]
    public string? Campaign { get; set; }

	[Display(ResourceType = typeof(Lang), Name = "Track")]
    public string? Track { get; set; }

	/// <summary>
	/// Not nullable, so a freshly constructed instance holds default(DateTimeOffset) until the
	/// mapper replaces it.
	/// </summary>
	[Display(ResourceType = typeof(Lang), Name = "ExpiryDate")]
    public DateTimeOffset ExpiryDate { get; set; }

	/// <summary>
	/// Shares the "Track" label with Track, so both show the same caption.
	/// </summary>
	[Display(ResourceType = typeof(Lang), Name = "Track")]
    public string? CurrentTrack { get; set; }

    [Display(ResourceType = typeof(Lang), Name = "Group")]
    public string? CurrentGroupLevel { get; set; }

    [Display(ResourceType = typeof(Lang), Name = "Group")]
    public string? Group { get; set; }

	[Display(ResourceType = typeof(Lang), Name = "Groups")]
	public string? Groups { get; set; }

	/// <summary>
	/// Labelled "Tracks" despite its name.
	/// </summary>
	[Display(ResourceType = typeof(Lang), Name = "Tracks")]
    public string? Branches { get; set; }

    /// <summary>
    /// Shares the "Groups" label with Groups.
    /// </summary>
    [Display(ResourceType = typeof(Lang), Name = "Groups")]
    public string? AllGroups { get; set; }

	[Display(ResourceType = typeof(Lang), Name = "BillingPlan")]
    public string? BillingPlan { get; set; }
}
