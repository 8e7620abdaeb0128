/*
 * Entity for a lesson within a discipline and a campaign, both of which are required. It holds a
 * name, a description, a done flag, an optional date range, and collections of chapters, files and
 * evaluation questions.
 */
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Models.Examinations;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Studies;

public class Lesson
   : RootEntity<Lesson>, IHaveCampaign, IHaveName,
     IHaveDiscipline, IDateRange, IHaveDescription
{

    /// <inheritdoc/>
    public long DisciplineId { get; set; }

    /// <inheritdoc/>
    public long CampaignId { get; set; }

    /// <inheritdoc/>
    public string Name { get; set; }

    /// <summary>
    /// Gets the description.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Set independently of the chapters' own IsDone flags; nothing here derives one from the
    /// other.
    /// </summary>
    public bool IsDone { get; set; }

    /// <inheritdoc/>
    public DateTimeOffset? StartOn { get; set; }

    /// <inheritdoc/>
    public DateTimeOffset? EndsOn { get; set; }

    #region Navigation Properties

    [ForeignKey(nameof(DisciplineId))]
    public virtual Discipline Discipline { get; set; }

    /// <summary>
    /// Campaign reference
    /// </summary>
    [ForeignKey(nameof(CampaignId))]
    public virtual Campaign Campaign { get; set; }

    /// <summary>
    /// These collections start as empty HashSets, so callers can add items to a new lesson without
    /// a null check.
    /// </summary>
    public virtual ICollection<Chapter> Chapters { get; set; }
            = new HashSet<Chapter>();

    public virtual ICollection<FileEntry> Files { get; set; }
         = new HashSet<FileEntry>();

    public virtual ICollection<QcmQuestion> EvaluationQuestions { get; set; }
            = new HashSet<QcmQuestion>();

    #endregion

    /// <inheritdoc/>
    public override void Configure(EntityTypeBuilder<Lesson> builder)
    {
        // Maps Files as one-to-many with no inverse navigation on FileEntry. IsRequired(false)
        // makes the shadow foreign key on the file rows nullable, so a file need not belong to a
        // lesson.
        builder.HasMany(e => e.Files).WithOne().IsRequired(false);
    }

}
