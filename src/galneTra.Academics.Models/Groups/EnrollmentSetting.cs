/*
 * Stores enrollment rules and billing rules as one entity. EnrollmentSetting owns one
 * EnrollmentRequirements value and one BillingRequirements value, and Configure maps each as an
 * owned type.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace galneTra.Academics.Models.Groups
{
    public class EnrollmentSetting : RootEntity<EnrollmentSetting>
    {
        public virtual EnrollmentRequirements Requirement { get; set; }
        public virtual BillingRequirements Billing { get; set; }

        public override void Configure(EntityTypeBuilder<EnrollmentSetting> builder)
        {
            // Adds a shadow long property named Id to each owned type; it exists in the model but
            // not on the class.
            builder.OwnsOne(e => e.Requirement, e => e.Property(typeof(long), "Id"));
            builder.OwnsOne(e => e.Billing, e => e.Property(typeof(long), "Id"));
        }
    }

    public class EnrollmentRequirements
    {
        public bool PreviousLevelCompletionRequired { get; set; }
        public bool ParallelGroupAllowed { get; set; }
        public bool ParallelTrackAllowed { get; set; }
        public bool ParallelSectionAllowed { get; set; }


    }

    public class BillingRequirements
    {
        public bool RequiresPlanOnEnrollment { get; set; }
    }
}
