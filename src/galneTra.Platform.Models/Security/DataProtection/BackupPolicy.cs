/*
 * Holds how often backups run, how long they are kept and an optional target location, and links a
 * set of background jobs. Jobs point back through a shadow BackupPolicyId column that may be null,
 * so a job can exist without a policy.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Models.Platform.Jobs;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Models.Security.DataProtection;

[Display(Name = nameof(BackupPolicy), Description = "A_backup_policy_is_a_set_of_rules_that_define_how_often_data_backups_should_be_taken_and_how_long_they_should_be_stored", ResourceType = typeof(Lang))]
public class BackupPolicy : RootEntity<BackupPolicy>
{
    public TimeSpan Frequency { get; set; }
    public TimeSpan Retention { get; set; }
    public Uri? Dir { get; set; }
    public virtual ICollection<BackgroundJob>? Jobs { get; set; }

    public override void Configure(EntityTypeBuilder<BackupPolicy> builder)
    {
        builder.HasMany<BackgroundJob>(e => e.Jobs).WithOne().HasForeignKey("BackupPolicyId").IsRequired(false);
    }
}
