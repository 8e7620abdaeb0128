/*
 * A user account built on ASP.NET Core Identity with long keys. It adds personal details, links to
 * a photo, an address, preferences and a parent account, audit fields, and collections for
 * everything the user owns or takes part in. Configure maps the entity to the Accounts table and
 * sets the keys for each relationship. Several of these point at the same target type, such as
 * messages and files, so the keys must be set explicitly. Address, Photo and Preference load
 * automatically with every Account query. Equality and ordering use only Id.
 */
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Auditing;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Models.Social;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Academics.Models.Admissions;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Schools;
using galneTra.Communication.Standard.Models;
using galneTra.Platform.Models.Communication.Socials;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Shared.Enums;
using Address = galneTra.Platform.Models.Geo.Address;

namespace galneTra.Platform.Models.Security.Identity;

/// <summary>
/// With no arguments the attribute leaves Audit at true and Name at null, so the whole Account
/// class is marked for auditing.
/// </summary>
[Auditable]
public partial class Account : IdentityUser<long>,
    IEntityTypeConfiguration<Account>,
    IComparable<Account>, IHaveIdentityGroups, IHaveNumber, IRootEntity
{
    public long? PhotoId { get; set; }
    public long? PreferenceId { get; set; }
    public long? AddressId { get; set; }
    public long? ParentId { get; set; }

    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public Gender Gender { get; set; }
    public MaritalStatus MaritalStatus { get; set; }
    public HealthStates HealthState { get; set; }
    public Country? Nationality { get; set; }
    public string? Number { get; set; }
    public DateTimeOffset? DateOfBirth { get; set; }
    public string? PlaceOfBirth { get; set; }

    /// <summary>
    /// Overrides the Identity phone property only to add the Phone validation and Obsolete
    /// attributes. The value itself is still stored as before.
    /// </summary>
    [Phone]
    [Obsolete("Use Address.Phone instead")]
    public override string? PhoneNumber { get; set; }


    [ForeignKey(nameof(PhotoId))]
    public virtual FileEntry? Photo { get; set; }

    [ForeignKey(nameof(AddressId))]
    public virtual Address? Address { get; set; }

    [ForeignKey(nameof(PreferenceId))]
    public virtual Preference? Preference { get; set; }

    [ForeignKey(nameof(ParentId))]
    public virtual Account? Parent { get; set; }


    /// <summary>
    /// These audit fields are plain properties. Account sets none of them; DeletedBy and DeletedOn
    /// stay null until a delete is recorded.
    /// </summary>
    public long CreatedBy { get; set; }

    public DateTimeOffset CreatedOn { get; set; }

    public long? DeletedBy { get; set; }

    public DateTimeOffset? DeletedOn { get; set; }

    public long EditedBy { get; set; }

    public DateTimeOffset EditedOn { get; set; }
    /// <summary>
    /// Claims and Logins have getters only, so callers can add to or remove from the Identity
    /// collections but cannot replace them.
    /// </summary>
    public virtual ICollection<IdentityUserClaim<long>> Claims { get; } = new HashSet<IdentityUserClaim<long>>();
    public virtual ICollection<IdentityUserLogin<long>> Logins { get; } = new HashSet<IdentityUserLogin<long>>();
    public virtual ICollection<FileEntry> Files { get; set; } = new HashSet<FileEntry>();
    public virtual ICollection<AuditTrail> Audits { get; set; } = new HashSet<AuditTrail>();
    public virtual ICollection<Student> Students { get; set; } = new HashSet<Student>();
    public virtual ICollection<Staff> Staffs { get; set; } = new HashSet<Staff>();
    public virtual ICollection<Education> Educations { get; set; } = new HashSet<Education>();
    public virtual ICollection<Assiduity> Assiduities { get; set; } = new HashSet<Assiduity>();
    public virtual ICollection<Post> Posts { get; set; } = new HashSet<Post>();
    public virtual ICollection<FeedBack> FeedBacks { get; set; } = new HashSet<FeedBack>();
    public virtual ICollection<School> Schools { get; set; } = new HashSet<School>();
    public virtual ICollection<IdentityGroup> IdentityGroups { get; set; } = new HashSet<IdentityGroup>();
    public virtual ICollection<Rating> Ratings { get; set; } = new HashSet<Rating>();
    public virtual ICollection<Message> Messages { get; set; } = new HashSet<Message>();
    public virtual ICollection<Comment> Comments { get; set; } = new HashSet<Comment>();
    public virtual ICollection<Like> Likes { get; set; } = new HashSet<Like>();
    public virtual ICollection<Chat> Chats { get; set; } = new HashSet<Chat>();
    public virtual ICollection<Message> SeenMessages { get; set; } = new HashSet<Message>();



}
