using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;

namespace galneTra.Platform.Models.Organizations.Campaigns;

/// <summary>
/// A campaign is tied to an organization and optionally to a section, with start and end dates that
/// may be left open.
/// </summary>
[Display(Name = "Campaign",
    Description = "A_campaign_is_a_structured_and_organized_effort_to_achieve_specific_goals_or_objectives__often_involving_multiple_activities_and_resources_over_a_defined_period_",
    ResourceType = typeof(Standard.Lang))]

[DebuggerDisplay("{Name}")]
[Auditable]

public class Campaign : OrganizationEntity<Campaign>, IDateRange, IHaveName
{
    /// <summary>
    /// Gets or sets the unique identifier for the section associated with this entity.
    /// </summary>
    public long? SectionId { get; set; }

    /// <summary>
    /// Name and description are optional here, although other named entities in this model require
    /// a name.
    /// </summary>
    public string? Name { get; set; }
    public string? Description { get; set; }

    /// <summary>
    /// Gets or sets the date and time, expressed as a <see cref="DateTimeOffset"/>, when the operation begins.
    /// </summary>
    public DateTimeOffset? StartOn { get; set; }

    /// <summary>
    /// Gets or sets the date and time when the campaign ends.
    /// </summary>
    public DateTimeOffset? EndsOn { get; set; }

    /// <summary>
    /// Gets or sets the section to which this instance belongs.
    /// </summary>
    public virtual Section? Section { get; set; }

    /// <summary>
    /// Gets a collection of terms associated with the campaign configuration.
    /// </summary>
    public virtual ObservableHashSet<Term>? Terms { get; set; } = [];
    public virtual ICollection<Economat.BillingPlan> BillingPlans { get; set; } = new HashSet<Economat.BillingPlan>();

    /// <summary>
    /// Configures the entity type properties and relationships for the Campaign model using the specified builder.
    /// </summary>
    /// <param name="builder">An <see cref="EntityTypeBuilder{TEntity}"/> instance used to configure the Campaign entity's schema and behavior.
    /// Cannot be null.</param>
    public override void Configure(EntityTypeBuilder<Campaign> builder)
    {
    }
}
