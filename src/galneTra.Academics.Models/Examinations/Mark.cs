using galneTra.Academics.Models.Hr.Definition;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Extensions;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.Models.Examinations;

/// <summary>
/// Represents a student's mark, including score, weight, and related assignment details for a specific schedule.
/// </summary>
/// <remarks>
/// Use the <see cref="Mark"/> class to store and manage information about a student's performance on an
/// assignment, quiz, or exam. The <see cref="Score"/> and <see cref="Weight"/> properties determine the student's final
/// grade (<see cref="GradeCoeff"/>) for the associated schedule.
/// </remarks>
[Auditable]
[Display(Name = nameof(R.Mark),
         Description = nameof(R.A_mark_is_a_numerical_or_letter_grade_assigned_to_a_student_s_performance_in_an_examination_or_assessment__reflecting_their_level_of_understanding_and_achievement_),
         ResourceType = typeof(R))]

public class Mark : RootEntity<Mark>, IHaveWeight, IHaveStaff, IHaveScore, IHaveDescription
{
    /// <summary>
    /// Gets or sets the unique identifier of the student associated with the record.
    /// </summary>
    public long StudentId { get; set; }
    /// <summary>
    /// Gets or sets the unique identifier of the staff member associated with the entity.
    /// </summary>
    public long StaffId { get; set; }
    /// <summary>
    /// Gets or sets the unique identifier of the associated schedule entry.
    /// </summary>
    public long ScheduleId { get; set; }
    /// <summary>
    /// Gets or sets the score achieved for this item or assessment.
    /// </summary>
    [Display(Name = nameof(R.Score))]
    public double Score { get; set; }
    /// <summary>
    /// Gets or sets the weight associated with this instance.
    /// </summary>
    /// <remarks>The weight is typically used in calculations or comparisons to determine the relative 
    /// importance of this instance within a collection or set. The interpretation and valid range of the weight value 
    /// may depend on the context in which it is used.</remarks>
    [Display(Name = nameof(R.Weight))]
    [Column("Weight")]
    public int Weight { get; set; }
    /// <summary>
    /// Gets or sets the description details associated with the item.
    /// </summary>
    [Display(Name = nameof(R.Description))]
    public string? Description { get; set; }
    /// <summary>
    /// Gets the grade coefficient computed as the product of the score and weight. 
    /// </summary>
    [NotMapped]
    public double GradeCoeff => Score * Weight;
    /// <summary>
    /// Gets or sets the student associated with the current operation.
    /// </summary>
    public virtual Student? Student { get; set; }
    /// <summary>
    /// Gets or sets the schedule associated with the current operation.
    /// </summary>
    public virtual Schedule? Schedule { get; set; }
    /// <summary>
    /// Gets or sets the staff associated with the current entity or operation.
    /// </summary>
    public virtual Staff? Staff { get; set; }
    /// <summary>
    /// Gets or sets the notification associated with this instance.
    /// </summary>
    public virtual Notification? Notification { get; set; }

    /// <summary>
    /// Configures the entity type for the <see cref="Mark"/> model, including navigation properties, foreign keys, and indexes.
    /// </summary>
    /// <param name="builder">The builder to configure the entity type for <see cref="Mark"/>.</param>
    public override void Configure(EntityTypeBuilder<Mark> builder)
    {
        // Notification is optional and keyed by a shadow NotificationId on Mark, so a mark can
        // exist before any notification is sent.
        builder.HasOne(e => e.Notification)
               .WithOne()
               .HasForeignKey<Mark>("NotificationId")
               .IsRequired(false);
        // Student, schedule and staff load with every mark query, so listing many marks also
        // brings in these three related rows for each one.
        builder.Navigation(e => e.Student)
               .AutoInclude(true);
        builder.Navigation(e => e.Schedule)
               .AutoInclude(true);
        builder.Navigation(e => e.Staff)
               .AutoInclude(true);
        // A student has at most one live mark per schedule. Rewriting a grade means updating or
        // soft-deleting the existing row, not adding a second one.
        builder.HasIndex(nameof(StudentId), nameof(ScheduleId))
               .WhenNotDeleted()
               .IsUnique();
    }
}
