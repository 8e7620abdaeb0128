/*
 * Keeps one entry of an education history: a group label, an optional education record id, a date
 * range and a set of supporting files.
 */
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Admissions;

public class EduGroup : RootEntity<EduGroup>, IDateRange
{
    public long? EducationId { get; set; }
    public string? Group { get; set; }
    public DateTimeOffset? StartOn { get; set; }
    public DateTimeOffset? EndsOn { get; set; }

    #region Config
    public override void Configure(EntityTypeBuilder<EduGroup> builder)
    {
        // WithOne() without a navigation gives FileEntry a nullable shadow key to EduGroup;
        // IsRequired(false) lets a file exist without belonging to any group.
        builder.HasMany<FileEntry>(e => e.Documents).WithOne().IsRequired(false);
    }
    #endregion

    #region Navigations
    public virtual ICollection<FileEntry> Documents { get; set; } = new HashSet<FileEntry>();
    #endregion
}
