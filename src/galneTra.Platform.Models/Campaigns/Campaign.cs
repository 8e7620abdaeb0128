/*
 * Describes one admission campaign of a school as an EF Core entity: an overall date range,
 * separate enrollment and admission windows, an optional link to a Section, and the terms,
 * classes, lessons, enrollments, billing plans and holidays that hang off it. Mapping comes from
 * the ForeignKey attributes and EF Core conventions, since Configure adds no fluent rules.
 */
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Security;

namespace galneTra.Platform.Models.Campaigns;

using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System.Diagnostics;

/// <summary>
/// Shows the campaign Name in the debugger's variable views instead of the type name.
/// </summary>
[DebuggerDisplay("{Name}")]
[Auditable]
public class Campaign : RootEntity<Campaign>, IDateRange, IHaveSchool<long>, IHaveName
{
    public long  SchoolId { get; set; }
    /// <summary>
    /// Nullable, so a campaign may belong to no section; Section.Campaigns is the other side of
    /// this link.
    /// </summary>
    public long? SectionId { get; set; }
    public string? Name { get; set; }
    /// <summary>
    /// All three date pairs are nullable and independent; nothing in this class checks that a start
    /// precedes its end or that the enrollment and admission windows fall inside StartOn to EndsOn.
    /// </summary>
    public DateTimeOffset? StartOn { get; set; }
    public DateTimeOffset? EndsOn { get; set; }
    public DateTimeOffset? EnrollmentStart { get; set; }
    public DateTimeOffset? EnrollmentEnd { get; set; }
    public DateTimeOffset? AdmissionStart { get; set; }
    public DateTimeOffset? AdmissionEnd { get; set; }
    public string? Description { get; set; }
    
    [ForeignKey("SchoolId")]
    public virtual Schools.School School { get; set; }

    [ForeignKey("SectionId")]
    public virtual Section? Section { get; set; }

    #region Configurations
    public override void Configure(EntityTypeBuilder<Campaign> builder)
    {
        
    }
    #endregion

    #region Navigations
    /// <summary>
    /// Collections start as empty sets, so a new campaign can take items without null checks; they
    /// are virtual so EF Core lazy-loading proxies can override them when lazy loading is enabled.
    /// </summary>
    public virtual ICollection<Schedules.Availability> Holidays { get; set; } = new HashSet<Schedules.Availability>();
    public virtual ICollection<Studies.Lesson> Lessons { get; set; } = new HashSet<Studies.Lesson>();
    public virtual ICollection<Studies.Class> Classes { get; set; } = new HashSet<Studies.Class>();
    public virtual ICollection<Groups.Enrollment> Enrollments { get; set; } = new HashSet<Groups.Enrollment>();
    public virtual ICollection<Term> Terms { get; set; } = new HashSet<Term>();
    public virtual ICollection<Economat.BillingPlan> BillingPlans { get; set; } = new HashSet<Economat.BillingPlan>();
    #endregion
}
