/*
 * Defines the school aggregate: an owner key, optional address and logo keys, descriptive text,
 * and navigation collections for everything a school holds. Configure maps the address and logo as
 * one-to-one links and each collection as one-to-many with NoAction on delete. It also marks
 * Address, Logo and Setting for automatic loading. Because nothing cascades, a school's dependent
 * rows must be removed or detached before the school is deleted, or the database will reject the
 * delete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Schools.Enums;
using galneTra.Platform.Models.Security.Auditing;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Social;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Academics.Models.Campus;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Studies;
using galneTra.Platform.Models.Calendar;
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Standard.Models.FileSystems;

namespace galneTra.Academics.Models.Schools
{
    [Auditable]
    public partial class School : RootEntity<School>, IHaveName, IHaveDescription, IHaveIdentityGroups, IHaveOwner<long>
    {
        #region Properties

        //Owner-ship
        public long OwnerId
        {
            get; set;
        }

        public long OrganizationId
        {
            get; set;
        }

        //Navigation-2
        public long? AddressId
        {
            // Nullable, so a school may have no address; this is the key named by the ForeignKey
            // attribute on Address.
            get; set;
        }

        //Navigation-1
        public long? LogoId
        {
            // Nullable key for Logo; the mapping in Configure also marks the logo link as
            // optional.
            get; set;
        }

        //Additional content
        public string Name
        {
            get; set;
        }

        public string Description
        {
            get; set;
        } // About

        public string Academy
        {
            get; set;
        }

        public string Motto
        {
            get; set;
        }

        [Obsolete("Use the new property 'Track.EducationSystem.Level' instead")]
        public EducationLevel Level
        {
            get; set;
        }

        #endregion

        #region Navigation

        public virtual galneTra.Platform.Models.Organizations.Organization Organization
        {
            get; set;
        }

        [ForeignKey("AddressId")]
        public virtual Address Address
        {
            get; set;
        }

        [ForeignKey("LogoId")]
        public virtual FileEntry Logo
        {
            get; set;
        }

        public virtual SchoolSetting Setting
        {
            get; set;
        }

        public virtual ICollection<DateSpan> Holidays
        {
            get; set;
        }

        public virtual ICollection<Activity> Activities
        {
            get; set;
        }

        public virtual ICollection<Track> Tracks
        {
            get; set;
        }

        public virtual ICollection<Campaign> Campaigns
        {
            get; set;
        }

        public virtual ICollection<Section> Sections
        {
            get; set;
        }

        public virtual ICollection<Student> Students
        {
            get; set;
        }

        public virtual ICollection<Staff> Staffs
        {
            get; set;
        }

        public virtual ICollection<Building> Buildings
        {
            get; set;
        }

        public virtual ICollection<AuditTrail> Audits
        {
            get; set;
        }

        public virtual ICollection<DeliveryItem> Deliveries
        {
            get; set;
        }

        public virtual ICollection<EmailServiceProvider> Providers
        {
            get; set;
        }

        public virtual ICollection<IdentityGroup> IdentityGroups
        {
            get; set;
        }

        #endregion

        public override void Configure(EntityTypeBuilder<School> builder)
        {
            // Logo and Address are one-to-one with no navigation back to the school, so the file
            // entry and the address know nothing of their owner; the keys come from the ForeignKey
            // attributes on the properties.
            builder.HasOne(e => e.Logo)
                .WithOne()
                .IsRequired(false);
            builder.HasOne(e => e.Address)
                .WithOne();
            // DateSpan has no school navigation, so calling WithOne() with no argument makes EF
            // add a shadow foreign key to the holiday table. NoAction stops the database from
            // deleting holidays along with the school, and IsRequired(false) lets a holiday exist
            // without a school.
            builder.HasMany(e => e.Holidays)
                .WithOne()
                .OnDelete(DeleteBehavior.NoAction)
                .IsRequired(false);
            // The collections that follow use one pattern: the child points back through its
            // School navigation, deletes do not cascade, and the link is optional.
            builder.HasMany(e => e.Activities)
                .WithOne(e => e.School)
                .OnDelete(DeleteBehavior.NoAction)
                .IsRequired(false);
            builder.HasMany(e => e.Tracks)
                .WithOne(e => e.School)
                .OnDelete(DeleteBehavior.NoAction)
                .IsRequired(false);
            builder.HasMany(e => e.Campaigns)
                .WithOne()
                .OnDelete(DeleteBehavior.NoAction)
                .IsRequired(false);
            builder.HasMany(e => e.Sections)
                .WithOne()
                .OnDelete(DeleteBehavior.NoAction)
                .IsRequired(false);
            builder.HasMany(e => e.Students)
                .WithOne(e => e.School)
                .OnDelete(DeleteBehavior.NoAction)
                .IsRequired(false);
            builder.HasMany(e => e.Staffs)
                .WithOne(e => e.School)
                .OnDelete(DeleteBehavior.NoAction)
                .IsRequired(false);
            builder.HasMany(e => e.Buildings)
                .WithOne(e => e.School)
                .OnDelete(DeleteBehavior.NoAction)
                .IsRequired(false);
            builder.HasMany(e => e.Audits)
                .WithOne()
                .OnDelete(DeleteBehavior.NoAction)
                .IsRequired(false);
            // Like holidays, deliveries have no back-reference, so their school key is a shadow
            // property.
            builder.HasMany(e => e.Deliveries)
                .WithOne()
                .OnDelete(DeleteBehavior.NoAction)
                .IsRequired(false);
            // Unlike the other collections, this one has no IsRequired(false), so whether a group
            // needs a school depends on the key type on IdentityGroup.
            builder.HasMany(e => e.IdentityGroups)
                .WithOne(e => e.School)
                .OnDelete(DeleteBehavior.NoAction);
            // Every school query loads these three without an explicit Include. Since
            // SchoolSetting auto-includes its own preferences, a loaded school also brings its
            // culture and academic preferences.
            builder.Navigation(e => e.Address)
                .AutoInclude();
            builder.Navigation(e => e.Logo)
                .AutoInclude();
            builder.Navigation(e => e.Setting)
                .AutoInclude();
        }
    }
}
