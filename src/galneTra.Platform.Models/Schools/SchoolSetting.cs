/*
 * Holds a school's settings as two optional one-to-one links, to culture and academic preferences.
 * The foreign keys sit on SchoolSetting, and both navigations load with every query.
 * AcademicPreference stores its enrollment rules as an owned value rather than a separate entity.
 */
using System.Linq.Expressions;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Standard.Models.Shared;

namespace galneTra.Platform.Models.Schools;

public class SchoolSetting : RootEntity<SchoolSetting>
{
    #region Properties

    public long? CultureId
    {
        get; set;
    }

    public long? AcademicId
    {
        get; set;
    }

    #endregion

    #region Navigation

    public virtual CulturePreference Culture
    {
        get; set;
    }

    public virtual AcademicPreference Academic
    {
        get; set;
    }

    #endregion

    public override void Configure(EntityTypeBuilder<SchoolSetting> builder)
    {
        builder.HasOne(e => e.Culture)
            .WithOne()
            .HasForeignKey<SchoolSetting>(e => e.CultureId)
            .IsRequired(false);
        builder.HasOne(e => e.Academic)
            .WithOne()
            .HasForeignKey<SchoolSetting>(e => e.AcademicId)
            .IsRequired(false);
        builder.Navigation(e => e.Culture)
            .AutoInclude();
        builder.Navigation(e => e.Academic)
            .AutoInclude();
    }
}

public class AcademicPreference : RootEntity<AcademicPreference>
{
    #region Navigation

    public virtual EnrollmentRequirements? Enrollment
    {
        get; set;
    }

    #endregion

    public override void Configure(EntityTypeBuilder<AcademicPreference> builder)
    {
        // EnrollmentRequirements has no key of its own, so a shadow long Id is declared for the
        // owned type; its single flag is stored with the owning academic preference.
        builder.OwnsOne(e => e.Enrollment, e => { e.Property<long>("Id"); });
    }
}

public class EnrollmentRequirements
{
    public bool RequiresBillingPlanOnEnrollment
    {
        get; set;
    }
}
