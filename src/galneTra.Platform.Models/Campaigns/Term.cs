/*
 * Defines one term inside a campaign, with a name, an integer coefficient, a TermType and an
 * optional date range; Campaign.Terms holds the terms of each campaign.
 */
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Security;

namespace galneTra.Platform.Models.Campaigns;

using galneTra.Platform.Models.Campaigns.Enums;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Models.Studies.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System.ComponentModel.DataAnnotations.Schema;

[Auditable]
public class Term : RootEntity<Term>, IHaveName, IHaveCampaign<long>, IDateRange, IHaveCoefficient, IHaveDescription
{
    /// <summary>
    /// Non-nullable, so every term must belong to a campaign.
    /// </summary>
    public long CampaignId { get; set; }
    public string Name { get; set; }
    public int Coefficient { get; set; }
    /// <summary>
    /// Holds Curricular, the zero member, when not set.
    /// </summary>
    public TermType TermType { get; set; }
    public string? Description { get; set; }
    /// <summary>
    /// Both ends are nullable, and no check here keeps the term within its campaign's dates.
    /// </summary>
    public DateTimeOffset? StartOn { get; set; }
    public DateTimeOffset? EndsOn { get; set; }

    [ForeignKey("CampaignId")]
    public virtual Campaign Campaign { get; set; }
}
