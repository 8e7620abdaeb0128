/*
 * Stores one score a staff member gives a student in a schedule, weighted by an integer
 * coefficient, with an optional notification. Configure links the notification and loads student,
 * schedule and staff with every mark query.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Studies.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;

using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Examinations;

[Auditable]
public partial class Mark(

) : RootEntity<Mark>(
), IHaveCoefficient,
   IHaveStaff<long>,
   IHaveScore,
   IHaveDescription
{
    public long StudentId { get; set; }
    public long StaffId { get; set; }
    public long ScheduleId { get; set; }

    /// <summary>
    /// These Display names come from nameof, so they always equal the property names.
    /// </summary>
    [Display(Name = nameof(Score))]
    public double Score { get; set; }

    [Display(Name = nameof(Coefficient))]
    public int Coefficient { get; set; }

    [Display(Name = nameof(Description))]
    public string? Description { get; set; }

    /// <summary>
    /// This value is computed and never stored. For example, score 14.5 with coefficient 3 gives
    /// 43.5, and coefficient 0 gives 0.
    /// </summary>
    [NotMapped]
    public double GradeCoeff => Score * Coefficient;
    public virtual Schedule? Schedule { get; set; }
    public virtual Notification? Notification { get; set; }

    public override void Configure(EntityTypeBuilder<Mark> builder)
    {
        // The key is a shadow NotificationId column on the Mark table, and a mark may have no
        // notification.
        builder.HasOne( e => e.Notification )
               .WithOne()
               .HasForeignKey<Mark>( "NotificationId" )
               .IsRequired( false );
        // Auto-included navigations load with every Mark query unless the query ignores
        // auto-includes, so each listing joins all three tables.
        builder.Navigation( e => e.Student )
               .AutoInclude(
               );
        builder.Navigation( e => e.Schedule )
               .AutoInclude(
               );
        builder.Navigation( e => e.Staff )
               .AutoInclude(
               );
    }
}
