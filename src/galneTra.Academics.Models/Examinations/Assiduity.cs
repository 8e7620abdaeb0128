using galneTra.Academics.Models.Hr.Definition;
using galneTra.Academics.Models.Schedules;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Extensions;
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.Models.Examinations;

/// <summary>
/// Represents an attendance record for a user during a scheduled event, including attendance status, event timing, and
/// related metadata.
/// </summary>
/// <remarks>Use this class to record and manage attendance information for users participating in scheduled
/// events. Each instance links a user (account) to a specific event (schedule), capturing whether the user was present,
/// if their absence was excused, and the duration of any tardiness. This class supports equality comparison and is
/// suitable for use in collections where uniqueness is determined by account, schedule, and event date.</remarks>
[Auditable]
[Display(Name = nameof(R.Assiduity),
         Description = nameof(R.Assiduity_refers_to_the_quality_of_being_diligent__attentive__and_persistent_in_one_s_efforts_or_duties__especially_in_the_context_of_attendance_and_participation_in_scheduled_activities_),
         ResourceType = typeof(R))]
public class Assiduity : RootEntity<Assiduity>, IUserEntity<Account>, IHaveStaff, IHaveDescription
{
    /// <summary>
    /// Gets or sets the identifier of the account associated with the current entity.
    /// </summary>
    public long AccountId { get; set; }
    /// <summary>
    /// Gets or sets the unique identifier of the schedule associated with the current entity.
    /// </summary>
    public long ScheduleId { get; set; }
    /// <summary>
    /// Gets or sets the unique identifier of the staff member associated with the entity.
    /// </summary>
    public long StaffId { get; set; }
    /// <summary>
    /// Gets or sets the date of the event occurrence.
    /// </summary>
    [Display(Name = nameof(R.EventDate))]
    public DateTimeOffset? EventDate { get; set; }
    /// <summary>
    /// Gets or sets the description details associated with the item.
    /// </summary>
    [Display(Name = nameof(R.Description))]
    public string? Description { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether the the member was attendant.
    /// </summary>
    [Display(Name = nameof(R.IsPresent))]
    public bool IsPresent { get; set; } = true;
    /// <summary>
    /// Gets or sets a value indicating whether the excuse has been evaluated and deemed acceptable.
    /// </summary>
    [Display(Name = nameof(R.IsExcused))]
    public bool IsExcused { get; set; }
    /// <summary>
    /// Gets or sets the duration representing tardiness.
    /// </summary>
    [Display(Name = nameof(R.Tardiness))]
    public TimeSpan Tardiness { get;set; }
    /// <summary>
    /// Gets or sets the schedule.
    /// </summary>
    public virtual Schedule? Schedule { get; set; }
    /// <summary>
    /// Gets or sets the staff associated with the current entity.
    /// </summary>
    public virtual Staff? Staff { get; set; }
    /// <summary>
    /// Gets or sets the user account associated with this item.
    /// </summary>
    public virtual Account? Account { get; set; }

    /// <summary>
    /// Configures the entity type for the Assiduity model in the database context.
    /// </summary>
    /// <remarks>Use this method to define table mappings, key constraints, and relationships for the
    /// Assiduity entity. This configuration enables Entity Framework Core to correctly map the entity to the underlying
    /// database schema and enforce referential integrity. Typically, this method is called automatically during context
    /// setup and should not be invoked directly.</remarks>
    /// <param name="builder">
    /// The builder used to configure table, key, and relationship mappings for the entity type.
    /// </param>
    public override void Configure(EntityTypeBuilder<Assiduity> builder)
    {
        #region Relationships
        // NoAction on Staff stops deleting a staff member from cascading into attendance rows;
        // those rows must be cleared or reassigned first.
        builder.HasOne(e => e.Staff)
               .WithMany(e => e.Assiduities)
               .OnDelete(DeleteBehavior.NoAction);
        #endregion
        #region Indexes
        // Unique per account, schedule and event date among rows that are not deleted, so a
        // soft-deleted record does not block recording attendance again for the same occurrence. A
        // null EventDate is compared according to the database's own rules for unique indexes.
        builder.HasIndex(nameof(AccountId), nameof(ScheduleId), nameof(EventDate))
               .WhenNotDeleted()
               .IsUnique();
        #endregion
    }
}
