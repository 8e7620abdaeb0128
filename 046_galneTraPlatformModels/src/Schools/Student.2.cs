/*
 * A student's enrollment at one school, tied to one account. It holds the student's number, fees,
 * admissions, enrollments, marks, documents, ratings and availability, plus an optional approval.
 * Configure pairs marks with Mark.Student, makes documents and the approval optional links with no
 * navigation back, and loads the account with every query. The status property is obsolete and
 * points to the approval instead.
 */
using galneTra.Platform.Models.Admissions;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Examinations;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Security.Authorization.Definition;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Models.Social;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Models.Schools;

public class Student : RootEntity<Student>, IApprovable, IUserEntity<Account>
{
    public long SchoolId { get; set; }
    public long AccountId { get; set; }
    public long? ApprovalId { get; set; }

    public virtual ICollection<Availability> Availability { get; set; } = new HashSet<Availability>();
    /// <summary>
    /// The fees are stored as invoice items; Configure sets no relationship rules for them.
    /// </summary>
    public virtual ICollection<InvoiceItem> Fees { get; set; } = new HashSet<InvoiceItem>();
    public virtual ICollection<Admission> Admissions { get; set; } = new HashSet<Admission>();
    public virtual ICollection<Enrollment> Enrollments { get; set; } = new HashSet<Enrollment>();
    public virtual ICollection<Mark> Marks { get; set; } = new HashSet<Mark>();
    public virtual ICollection<FileEntry> Documents { get; set; } = new HashSet<FileEntry>();
    public virtual ICollection<Rating> Ratings { get; set; } = new HashSet<Rating>();

    public string? Number { get; set; }
    /// <summary>
    /// Still mapped and stored, but marked Obsolete, so the compiler warns wherever it is used.
    /// </summary>
    [Obsolete("Use approval instead")] public StudentStatus? Status { get; set; }

    public virtual Account? Account { get; set; }
    public virtual Approval? Approval { get; set; }
    public virtual School? School { get; set; }

    public override void Configure(EntityTypeBuilder<Student> builder)
    {

        // Pairs Marks with Mark.Student, so each mark belongs to one student through a single key.
        builder.HasMany(e => e.Marks)
            .WithOne(e => e.Student!);


        // FileEntry has no navigation back to Student and the link is optional, so a file can
        // exist without a student.
        builder.HasMany(e => e.Documents)
            .WithOne()
            .IsRequired(false);

        // A one-to-one link with no navigation back from Approval. It is optional, so a student
        // without an approval is valid and ApprovalId stays null.
        builder.HasOne(e => e.Approval)
            .WithOne()
            .IsRequired(false);

        // Every Student query also loads its Account, so FullName and the other account details
        // are ready without an explicit Include.
        builder.Navigation(e => e.Account).AutoInclude();
    }
}
