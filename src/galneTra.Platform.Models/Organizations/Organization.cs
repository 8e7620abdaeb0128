using galneTra.Platform.Models.Calendar;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Finance.Payments.Shared;
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Security.Definition;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Models.Security.Authorization;
using Hr = galneTra.Platform.Models.Hr;

namespace galneTra.Platform.Models.Organizations;

/// <summary>
/// Represents an organization that can contain child organizations and associated settings.
/// </summary>
/// <remarks>The Organization class models hierarchical organizational structures, supporting parent-child
/// relationships, multiple departments or units, and contact details. It is typically used to manage organizational
/// data in applications that require representation of structured entities such as schools, companies, or institutions.
/// Instances of this class are mapped to a database entity and include metadata for enforcing uniqueness and applying
/// auditing policies.</remarks>
[Display(
    Name = "Organization",
    Description = "An_organization_is_a_group_of_people_who_work_together_to_achieve_a_common_goal",
    ResourceType = typeof(Standard.Lang))]

[Auditable]
public partial class Organization : RootEntity<Organization>, IHaveName, IHaveNumber, IHaveDescription, IHavePrincipal<long?>, IHaveParent<Organization>, IHaveAccountBook<long?>, IHaveChildren<Organization>, IHaveChildren, IHaveFolder, IHaveMembership<long?>
{
    /// <summary>
    /// Gets or sets the unique identifier for the associated account book, if any.
    /// </summary>
    public long? AccountBookId { get; set; }

    /// <summary>
    /// Gets or sets the unique identifier for the principal entity associated with this instance.
    /// </summary>
    public long? PrincipalId { get; set; }
    /// <summary>
    /// Unlike the other one-to-one links, the membership relation is configured with a nullable key
    /// and deleting the membership sets this to null.
    /// </summary>
    public long? MembershipId { get; set; }
    /// <summary>
    /// Parent and name together form a unique index among rows not marked deleted, so two live
    /// siblings cannot share a name; root organizations have a null parent.
    /// </summary>
    public long? ParentId { get; set; }
    /// <summary>
    /// Gets or sets the unique identifier for the address associated with this entity.
    /// </summary>
    public long? AddressId { get; set; }
    /// <summary>
    /// Gets or sets the unique identifier for the associated logo asset.
    /// </summary>
    public long? LogoId { get; set; }
    /// <summary>
    /// Gets or sets the unique identifier for the associated file system folder.
    /// </summary>
    public long? FolderId { get; set; }
    /// <summary>
    /// Gets or sets the unique identifier for the associated legal profile, if any.
    /// </summary>
    public long? LegalProfileId { get; set; }
    /// <summary>
    /// Gets or sets the description text associated with this entity.
    /// </summary>
    public string? Description { get; set; }

    /// <summary>
    /// Gets or sets the name associated with this instance.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the number associated with this instance.
    /// </summary>
    public string? Number { get; set; }
    /// <summary>
    /// Gets or sets the motto associated with this instance.
    /// </summary>
    public string? Motto { get; set; }

    /// <summary>
    /// Gets or sets the parent organization of the current instance.
    /// </summary>
    public virtual Organization? Parent { get; set; }
    /// <summary>
    /// Gets or sets the membership information for the associated entity.
    /// </summary>
    public virtual Membership Membership { get; set; }
    /// <summary>
    /// Gets or sets the address associated with this entity.
    /// </summary>
    [ForeignKey(nameof(AddressId))]
    public virtual Address Address { get; set; }
    /// <summary>
    /// Gets or sets the file entry representing the logo for the associated entity.
    /// </summary>
    [ForeignKey(nameof(LogoId))]
    public virtual FileEntry? Logo { get; set; }
    /// <summary>
    /// Gets or sets the account book associated with this instance.
    /// </summary>
    public virtual AccountBook? AccountBook { get; set; }
    /// <summary>
    /// Gets or sets the organization-specific settings for the current entity.
    /// </summary>
    public virtual OrganizationSetting? Setting { get; set; }
    /// <summary>
    /// Gets the folder associated with this item.
    /// </summary>
    public virtual FileEntry? Folder { get; }
    /// <summary>
    /// Gets or sets the legal profile associated with this organization.
    /// </summary>
    public virtual LegalProfile? LegalProfile { get; set; }
    public virtual Hr.Staff? Principal { get; set; }

    /// <summary>
    /// Gets or sets the collection of holidays associated with the entity.
    /// </summary>
    public virtual ObservableHashSet<DateSpan>? Holidays { get; set; }
    /// <summary>
    /// Gets or sets the collection of organizational campaigns.
    /// </summary>
    public virtual ObservableHashSet<Campaign>? Campaigns { get; set; }
    public virtual ObservableHashSet<Hr.Staff>? Staffs { get; set; }
    /// <summary>
    /// Gets or sets the collection of child organizations for this instance.
    /// </summary>
    public virtual ObservableHashSet<Organization>? Children { get; set; }
    /// <summary>
    /// Gets or sets the collection of delivery items received by the organization.
    /// </summary>
    public virtual ObservableHashSet<DeliveryItem>? Deliveries { get; set; }
    /// <summary>
    /// Gets or sets the collection of email service providers associated with this instance.
    /// </summary>
    public virtual ObservableHashSet<EmailServiceProvider>? Providers { get; set; }

    /// <summary>
    /// Configures the entity type and relationships for the Organization model in Entity Framework Core.
    /// </summary>
    /// <param name="builder">The builder used to configure the entity type, its properties, keys, indexes, and relationships.</param>
    public override void Configure(EntityTypeBuilder<Organization> builder)
    {
        // One-to-One: Membership
        builder.HasOne<Membership>(e => e.Membership)
            .WithOne()
            .HasForeignKey<Organization>(e => e.MembershipId)
            .IsRequired(false)
            .OnDelete(DeleteBehavior.SetNull);

        // One-to-One: AccountBook
        builder.HasOne<AccountBook>(e => e.AccountBook)
            .WithOne()
            .HasForeignKey<Organization>(e => e.AccountBookId)
            .OnDelete(DeleteBehavior.SetNull);

        // Many-to-One: Principal (Staff)
        builder.HasOne<Hr.Staff>(e => e.Principal)
            .WithMany()
            .HasForeignKey(e => e.PrincipalId)
            .OnDelete(DeleteBehavior.SetNull);

        // One-to-One: Address
        builder.HasOne<Address>(e => e.Address)
            .WithOne()
            .HasForeignKey<Organization>(e => e.AddressId)
            .OnDelete(DeleteBehavior.SetNull)
            .IsRequired(false);

        // One-to-Optional-One: Logo (FileEntry) - One Organization can have 0 or 1 Logo
        builder.HasOne<FileEntry>(e => e.Logo)
            .WithOne()
            .HasForeignKey<Organization>(e => e.LogoId)
            .IsRequired(false);

        // Many-to-One: LegalProfile - One Organization can have 0 or 1 LegalProfile
        builder.HasOne<LegalProfile>(e => e.LegalProfile)
            .WithMany()
            .HasForeignKey(e => e.LegalProfileId)
            .OnDelete(DeleteBehavior.SetNull)
            .IsRequired(false);

        // One-to-Many: Holidays
        builder.HasMany<DateSpan>(e => e.Holidays)
            .WithOne()
            .HasForeignKey(e => e.OrganizationId)
            .OnDelete(DeleteBehavior.Cascade)
            .IsRequired(false);

        // One-to-Many
        builder.HasMany<Campaign>(e => e.Campaigns)
            .WithOne(e => e.Organization)
            .OnDelete(DeleteBehavior.SetNull)
            .IsRequired(false);

        // One-to-Many: Staffs
        builder.HasMany<Hr.Staff>(e => e.Staffs)
            .WithOne(e => e.Organization)
            .OnDelete(DeleteBehavior.SetNull)
            .IsRequired(false);


        // One-to-Many
        builder.HasMany<DeliveryItem>(e => e.Deliveries)
            .WithOne()
            .OnDelete(DeleteBehavior.Cascade)
            .IsRequired(false);


        // Unique constraint on ParentId + Name combination
        builder.HasIndex(nameof(ParentId), nameof(Name)).WhenNotDeleted().IsUnique();


        // Navigation property configuration
        builder.Navigation(e => e.Address).AutoInclude();
        // Logo, address and settings load with every organization query, so code that reads them
        // does not need an explicit include, but each query pays for the joins.
        builder.Navigation(e => e.Logo).AutoInclude();
        // Setting is auto-included here, and its culture and document header are auto-included in
        // its own configuration, so all three arrive with the organization.
        builder.Navigation(e => e.Setting).AutoInclude();

    }
}
