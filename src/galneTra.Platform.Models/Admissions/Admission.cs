/*
 * Records one student's application to a group within a campaign. It holds an optional education
 * record, optional CV and photo files, a number and a submitted flag, along with the languages
 * declared and the submissions made against entrance rules. Configure spells out every
 * relationship and gives each a no-action delete.
 */
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Models.Admissions;

public partial class Admission : RootEntity<Admission>, IHaveNumber
{
    public long StudentId { get; set; }
    /// <summary>
    /// GroupId and CampaignId are non-nullable longs, so both links are required even where the
    /// navigation is declared nullable.
    /// </summary>
    public long GroupId { get; set; }
    public long  CampaignId { get; set; }
    public long? EducationId { get; set; }
    public long? CvId { get; set; }
    public long? PhotoId { get; set; }
    public string? Number { get; set; }
    public bool IsSubmitted { get; set; }

    [ForeignKey("GroupId")]
    public virtual Group? Group { get; set; }

    [ForeignKey("CampaignId")]
    public virtual Campaigns.Campaign Campaign { get; set; }

    [ForeignKey("CvId")]
    public virtual FileEntry? Cv { get; set; }

    [ForeignKey("PhotoId")]
    public virtual FileEntry? Photo { get; set; }

    #region config
    public override void Configure(EntityTypeBuilder<Admission> builder)
    {
        // WithOne() makes each file a one-to-one partner, which gives CvId and PhotoId a unique
        // index: one file can be the CV or the photo of only one admission.
        builder.HasOne<FileEntry>(e => e.Cv).WithOne().OnDelete(DeleteBehavior.NoAction).IsRequired(false);
        builder.HasOne<FileEntry>(e => e.Photo).WithOne().OnDelete(DeleteBehavior.NoAction).IsRequired(false);
        // NoAction means that deleting a group, campaign, student or education row that admissions
        // still reference fails at the database instead of cascading, so the admissions must be
        // removed or repointed first.
        builder.HasOne(e => e.Group).WithMany(g => g.Admissions).OnDelete(DeleteBehavior.NoAction);
        builder.HasOne(e => e.Campaign).WithMany().OnDelete(DeleteBehavior.NoAction);
        builder.HasOne(e => e.Student).WithMany(s => s.Admissions).OnDelete(DeleteBehavior.NoAction);
        builder.HasOne<Education>(e => e.Education).WithMany().OnDelete(DeleteBehavior.NoAction);
    }
    #endregion

    #region Navigations
    /// <summary>
    /// EduLang carries no admission key of its own, so EF Core adds a shadow AdmissionId column to
    /// hold this link.
    /// </summary>
    public virtual ICollection<EduLang> Languages { get; set; } = new HashSet<EduLang>();
    /// <summary>
    /// Inverse of Submission.Admission.
    /// </summary>
    public virtual ICollection<Submission> Submissions { get; set; } = new HashSet<Submission>();
    #endregion
}
