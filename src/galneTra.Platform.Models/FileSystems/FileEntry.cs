/*
 * Records a stored file's metadata: name, format, size, Partition and Prefix, with an optional
 * owner and school. Its only storage rule is the table name.
 */
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;

using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.FileSystems;

[Auditable]
public class FileEntry(
) : RootEntity<FileEntry>(
), IHaveName,
   IHaveNumber,
   IHaveDescription,
   IHaveSchool<long?>,
   IHaveOwner<long?>
{
    public long? OwnerId { get; set; }
    public long? SchoolId { get; set; }
    public string? Name { get; set; }
    public FileFormat Extension { get; set; }
    public string? Description { get; set; }
    public string? Partition { get; set; }
    public string? Prefix { get; set; }
    public string? Number { get; set; }
    public long Size { get; set; }

    public override void Configure(EntityTypeBuilder<FileEntry> builder)
    {
        // The keys that point here live on other entities, such as Document's shadow FileId, or
        // are added to this table, such as the QuestionSetIllustration column that QuestionSet
        // configures.
        builder.ToTable("Files");
    }
}
