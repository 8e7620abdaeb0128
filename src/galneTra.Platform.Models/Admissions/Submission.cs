/*
 * Stores one answer to an entrance rule within an admission: a mark, a condition-met flag and an
 * optional document file.
 */
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Models.Admissions;

public class Submission : RootEntity<Submission>
{
    public long SubmissionId { get; set; }
    /// <summary>
    /// AdmissionId is nullable, so a submission may exist without an admission, while RuleId is
    /// required.
    /// </summary>
    public long? AdmissionId { get; set; }
    public long RuleId { get; set; }
    public long? DocumentId { get; set; }
    public double Mark { get; set; }
    /// <summary>
    /// These are stored values only; this class never compares Mark with the rule's MarkRequire and
    /// never sets IsConditionMeet itself.
    /// </summary>
    public bool IsConditionMeet { get; set; }

    #region Config
    public override void Configure(EntityTypeBuilder<Submission> builder)
    {
        // One-to-one with no inverse, so DocumentId gets a unique index and a file can back only
        // one submission; IsRequired(false) keeps the document optional.
        builder.HasOne<FileEntry>(e => e.Document).WithOne().IsRequired(false);
    }
    #endregion

    #region Navigations
    [ForeignKey("DocumentId")]
    public virtual FileEntry? Document { get; set; }

    [ForeignKey("RuleId")]
    public virtual EntranceRule Rule { get; set; }

    [ForeignKey("AdmissionId")]
    public virtual Admission Admission { get; set; }
    #endregion
}
