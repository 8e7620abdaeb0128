/*
 * Holds one set of alert and delivery settings: a do-not-disturb flag, the device alert styles,
 * one flag for each channel (SMS, email and push), and NoOps, the operations whose notifications
 * are not to be sent.
 */
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Models.Communication;
public class NotificationPreference : RootEntity<NotificationPreference>
{
    public bool DoNotDisturb { get; set; }
    public bool Silent { get; set; }
    public bool Vibrate { get; set; }
    public bool Flash { get; set; }
    public bool ShouldDeliverBySms { get; set; }
    public bool ShouldDeliverByEmail { get; set; }
    public bool ShouldDeliverByPush { get; set; }
    /// <summary>
    /// The Operations that should not be sent
    /// </summary>
    public virtual ObservableHashSet<Operation> NoOps { get; set; } = new();

    public override void Configure(EntityTypeBuilder<NotificationPreference> builder)
    {
        // Each Operation in NoOps gets a nullable NotificationPreferenceId shadow foreign key. An
        // operation can therefore sit in at most one preference's NoOps, or in none.
        builder.HasMany(e => e.NoOps).WithOne()
            .HasForeignKey("NotificationPreferenceId")
            .IsRequired(false);
    }
}
