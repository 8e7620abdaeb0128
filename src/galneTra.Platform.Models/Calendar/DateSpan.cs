/*
 * Describes a named, organization-owned period of time whose start and end dates and times are not
 * stored on its own row but read through the attached RRule. Configure links each DateSpan to one
 * RRule through RRuleId and has EF Core auto-include it, so the not-mapped StartOn, EndsOn,
 * StartAt and EndsAt getters find the rule already loaded.
 */
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Models.Calendar.Definition;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Models.Calendar;

[Auditable]
[Display(Name = "DateSpan", Description = "A_date_span_represents_a_specific_period_or_interval_of_time__often_used_to_define_holidays__events__schedules__or_availability_within_a_calendar_system_",
    ResourceType = typeof(Lang))]

public class DateSpan : RootEntity<DateSpan>, IDateRange<DateTimeOffset?>, ITimeRange<TimeOnly?>,
    IHaveOrganization<long>, IHaveRRule, IHaveName, IHaveDescription
{
    public long OrganizationId { get; set; }
    public long RRuleId { get; set; }
    public virtual RRule RRule
    {
        get; set;
    }
    public string Description { get; set; }
    public string Name { get; set; }
    public override void Configure(EntityTypeBuilder<DateSpan> builder)
    {
        builder.HasOne(e => e.RRule).WithOne()
            .HasForeignKey<DateSpan>(e => e.RRuleId)
            .IsRequired(false);
        // Without auto-include, a DateSpan loaded with no explicit Include would have a null
        // RRule, and all four range getters would return null.
        builder.Navigation(e => e.RRule).AutoInclude();
    }

    #region Not Mapped optimisations
    /// <summary>
    /// These are not stored as columns, and each returns null when RRule is null.
    /// </summary>
    [NotMapped]
    public DateTimeOffset? StartOn => RRule?.StartOn;
    [NotMapped]
    public DateTimeOffset? EndsOn => RRule?.EndsOn;
    [NotMapped]
    public TimeOnly? StartAt => RRule?.StartAt;
    [NotMapped]
    public TimeOnly? EndsAt => RRule?.EndsAt;
    #endregion
}
