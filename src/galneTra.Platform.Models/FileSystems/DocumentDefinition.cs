/*
 * Describes a school document made of header, body and footer text in a given format. It belongs
 * to one required school and an optional owning account, and may link to one stored file.
 * Configure declares the owner and file links.
 */
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.Platform.Models.FileSystems;

[Table("Document")]
public partial class DocumentDefinition(
) : RootEntity<DocumentDefinition>(
), IHaveName,
   IHaveDescription,
   IHaveNumber,
   IHaveOwner<long?>,
   IHaveSchool<long>
{
    public long SchoolId { get; set; }
    public long? OwnerId { get; set; }
    public virtual Account? Owner { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    public string? Number { get; set; }
    public string? Header { get; set; }
    public string? Body { get; set; }
    public string? Footer { get; set; }
    public DocumentTemplate? Template { get; set; }
    public FileFormat Format { get; set; }
    public virtual FileEntry? File { get; set; }

    public override void Configure( EntityTypeBuilder<DocumentDefinition> builder )
    {
        // Many documents may point at one Account, and Account gets no back-collection; because
        // OwnerId is nullable, a document may have no owner.
        builder.HasOne<Account>(e => e.Owner)
               .WithMany()
               .HasForeignKey(e => e.OwnerId);

        // The class declares no FileId, so the key is a shadow column on the Document table, and a
        // document may have no file.
        builder.HasOne(e => e.File)
               .WithOne()
               .HasForeignKey<DocumentDefinition>("FileId")
               .IsRequired(false);
    }
}
