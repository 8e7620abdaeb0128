/*
 * Groups email, auth, culture, notification and billing settings into one row that refers to each
 * through its own nullable key. Every link is an optional one-to-one with Preference as the
 * dependent side, and all five are loaded with each Preference query. BillingPreference keeps the
 * Stripe customer, subscription and subscription item ids.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Security.Identity;


using Communication;

using CulturePreference = Standard.Models.Shared.CulturePreference;



using Humanizer;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Settings;

public class Preference : RootEntity<Preference>
{
    public long? EmailPreferenceId { get; set; }
    public long? AuthId { get; set; }
    public long? CultureId { get; set; }
    public long? NotificationId { get; set; }
    public long? BillingId { get; set; }

    public virtual EmailPreference? EmailPreference { get; set; }
    public virtual AuthPreference? Auth { get; set; }
    public virtual CulturePreference? Culture { get; set; }
    public virtual NotificationPreference? Notification { get; set; }
    public virtual BillingPreference? Billing { get; set; }

    public override void Configure(EntityTypeBuilder<Preference> builder)
    {
        // Humanizer pluralizes the name, giving the table name Preferences.
        builder.ToTable("Preference".Pluralize());

        // No OnDelete is set, so EF's default for an optional relationship applies: deleting an
        // EmailPreference nulls EmailPreferenceId on tracked Preferences instead of deleting them;
        // the same holds for the four links below.
        builder.HasOne<EmailPreference>(e => e.EmailPreference).WithOne()
            .HasForeignKey<Preference>(e => e.EmailPreferenceId)
            .IsRequired(false);

        builder.HasOne<AuthPreference>(e => e.Auth).WithOne()
            .HasForeignKey<Preference>(e => e.AuthId)
            .IsRequired(false);

        builder.HasOne<CulturePreference>(e => e.Culture).WithOne()
            .HasForeignKey<Preference>(e => e.CultureId)
            .IsRequired(false);

        builder.HasOne<NotificationPreference>(e => e.Notification).WithOne()
            .HasForeignKey<Preference>(e => e.NotificationId)
            .IsRequired(false);

        builder.HasOne<BillingPreference>(e => e.Billing).WithOne()
            .HasForeignKey<Preference>(e => e.BillingId)
            .IsRequired(false);


        // Each load joins all five tables, and a missing link simply leaves its navigation null.
        builder.Navigation<EmailPreference>(e => e.EmailPreference).AutoInclude();
        builder.Navigation<AuthPreference>(e => e.Auth).AutoInclude();
        builder.Navigation<CulturePreference>(e => e.Culture).AutoInclude();
        builder.Navigation<NotificationPreference>(e => e.Notification).AutoInclude();
        builder.Navigation<BillingPreference>(e => e.Billing).AutoInclude();
    }
}
public class BillingPreference : RootEntity<BillingPreference>
{
    /// <summary>
    /// Each id is nullable, so a billing preference can exist before any Stripe customer is
    /// created.
    /// </summary>
    public string? StripeCustomerId { get; set; }
    public string? StripeSubscriptionId { get; set; }
    public string? StripeSubscriptionItemId { get; set; }
}
