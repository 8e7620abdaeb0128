/*
 * Models a named span, such as a holiday, whose dates and times all live in its recurrence rule.
 * The four date and time properties are computed from RRule rather than stored, and each returns
 * null when RRule is not loaded.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Schedules
{
    public class DateSpan : RootEntity<DateSpan>, IDateRange<DateTimeOffset?>, ITimeRange<TimeOnly?>, IHaveRRule, IHaveName, IHaveDescription
    {
        #region Properties

        public long RRuleId
        {
            get; set;
        }

        public string Name
        {
            get; set;
        }

        public string Description
        {
            get; set;
        }

        #endregion

        #region Navigation

        public virtual RRule RRule
        {
            get; set;
        }

        #endregion

        [NotMapped]
        public DateTimeOffset? StartOn
        {
            get => RRule?.StartOn;
        }

        [NotMapped]
        public DateTimeOffset? EndsOn
        {
            get => RRule?.EndsOn;
        }

        [NotMapped]
        public TimeOnly? StartAt
        {
            get => RRule?.StartAt;
        }

        [NotMapped]
        public TimeOnly? EndsAt
        {
            get => RRule?.EndsAt;
        }

        public override void Configure(EntityTypeBuilder<DateSpan> builder)
        {
            // The foreign key sits on DateSpan, so RRule is the principal: deleting the rule
            // cascades to delete this span, not the other way round.
            builder.HasOne(e => e.RRule)
                .WithOne()
                .HasForeignKey<DateSpan>(e => e.RRuleId)
                .OnDelete(DeleteBehavior.Cascade)
                .IsRequired(false);
            // Loading the rule with every query keeps StartOn, EndsOn, StartAt and EndsAt from
            // coming back null after a plain query.
            builder.Navigation(e => e.RRule)
                .AutoInclude();
        }
    }
}
