/*
 * A student's enrollment at one school, tied to one account. It holds the student's number, fees,
 * admissions, enrollments, marks, documents, ratings and availability, plus an optional approval.
 * Configure pairs marks with Mark.Student, makes documents and the approval optional links with no
 * navigation back, and loads the account with every query. The status property is obsolete and
 * points to the approval instead.
 */
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.FileSystems;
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
using galneTra.Academics.Models.Admissions;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Platform.Models.Security.Approvals;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.FileSystems;

namespace galneTra.Academics.Models.Schools;

public partial class Student : RootEntity<Student>, IApprovable, IUserEntity<Account>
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

}
