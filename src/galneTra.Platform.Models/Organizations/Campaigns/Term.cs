using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using galneTra.Platform.Standard.Models.Definition.Security;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Lang = galneTra.Platform.Standard.Lang;

namespace galneTra.Platform.Models.Organizations.Campaigns;

/// <summary>
/// Term is a tool to help organize your school's academic calendar to include a date range.
/// Courses can be mapped to a specific term which can later be filtered to identify scheduling
/// conflicts between students and teachers.
/// </summary>
[Auditable]
[Display(
    Name = "Term",
	ResourceType = typeof(Lang),
	Description = "A_term_is_a_defined_period_within_an_academic_year__often_used_to_organize_the_academic_calendar_and_schedule_courses__exams__and_other_educational_activities_")]
public partial class Term : RootEntity<Term>,
					IHaveName,
					IHaveCampaign, IHaveCampaign<long>,
					IDateRange, IDateRange<DateTimeOffset?>,
					IHaveDescription,
					IHaveCategory,
					IHaveWeight<int?>;

public partial class Term
{
	/// <summary>
	/// The campaign that the specific term is part.
	/// </summary>
    public long CampaignId { get; set; }

    /// <summary>
    /// The term's category (i.e. "Quaterly").
    /// </summary>
    public string Category { get; set; }

    /// <summary>
    /// The term's formal or display name (i.e. "Q2") that is unique within the date range Start - End.
    /// </summary>
    public string Name { get; set; }
    
    /// <summary>
    /// The term's weighted grade percent.
    /// </summary>
    public int? Weight { get; set; }
    
    /// <summary>
    /// The term's description.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// The date that the term was started.
    /// </summary>
    public DateTimeOffset? StartOn { get; set; }

    /// <summary>
    /// The date that the term has ended.
    /// </summary>
    public DateTimeOffset? EndsOn { get; set; }
    
    /// <summary>
    /// Binds the Campaign navigation to CampaignId. Because CampaignId is a non-nullable long,
    /// every term must belong to a campaign.
    /// </summary>
    [ForeignKey(nameof(CampaignId))]
    public virtual Campaign Campaign { get; set; }
}
