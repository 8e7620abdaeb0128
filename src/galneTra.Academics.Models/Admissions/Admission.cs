/*
 * Stores one student's application to a group within a campaign, with an optional education
 * record, CV file, photo file, language entries and submissions. Configure maps these links for
 * Entity Framework Core and sets NoAction on every relationship it declares, so deleting a group,
 * campaign, student, education or file does not cascade to admissions.
 */
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.FileSystems;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Academics.Models.Admissions;

public class Admission : RootEntity<Admission>, IHaveNumber
{
    public long StudentId { get; set; }

    public long GroupId { get; set; }

    public long CampaignId { get; set; }

    public long? EducationId { get; set; }

    public long? CvId { get; set; }

    public long? PhotoId { get; set; }

    public string? Number { get; set; }

    public bool IsSubmitted { get; set; }

    [ForeignKey(nameof(GroupId))]
    public virtual Group Group { get; set; } = null!;

    [ForeignKey(nameof(CampaignId))]
    public virtual Campaign Campaign { get; set; } = null!;

    [ForeignKey(nameof(StudentId))]
    public virtual Student Student { get; set; } = null!;

    [ForeignKey(nameof(EducationId))]
    public virtual Education? Education { get; set; }

    [ForeignKey(nameof(CvId))]
    public virtual FileEntry? Cv { get; set; }

    [ForeignKey(nameof(PhotoId))]
    public virtual FileEntry? Photo { get; set; }

    /// <summary>
    /// ObservableHashSet raises change notifications on add and remove and, as a set, ignores an
    /// entry that is already present.
    /// </summary>
    public virtual ObservableHashSet<EduR> Languages { get; set; } = new();

    public virtual ObservableHashSet<Submission> Submissions { get; set; } = new();

    public override void Configure(EntityTypeBuilder<Admission> builder)
    {
        // WithOne() with no inverse makes Cv a one-to-one link, so EF Core gives CvId a unique
        // index and one file can be the CV of only one admission; IsRequired(false) keeps it
        // optional to match the nullable key.
        builder.HasOne(e => e.Cv).WithOne().OnDelete(DeleteBehavior.NoAction).IsRequired(false);
        builder.HasOne(e => e.Photo).WithOne().OnDelete(DeleteBehavior.NoAction).IsRequired(false);

        builder.HasOne(e => e.Group).WithMany(e => e.Admissions).OnDelete(DeleteBehavior.NoAction);
        builder.HasOne(e => e.Campaign).WithMany().OnDelete(DeleteBehavior.NoAction);
        builder.HasOne(e => e.Student).WithMany(e => e.Admissions).OnDelete(DeleteBehavior.NoAction);
        builder.HasOne(e => e.Education).WithMany().OnDelete(DeleteBehavior.NoAction);
    }
}
