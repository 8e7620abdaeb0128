/*
 * Entity for a stored file with its format, partition, size in bytes, name, number and
 * description. Entries form a tree in which each entry may have a parent and children of the same
 * type. The entity is marked auditable, and its display texts come from the Lang resources.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Standard.Models.FileSystems;

[Auditable]
[Display(Name = "FileEntry", ResourceType = typeof(Lang), Description = "Represents_a_file_stored_in_the_system_with_metadata_such_as_type__size__and_location_")]
public class FileEntry : RootEntity<FileEntry>, IHaveName, IHaveNumber, IHaveDescription, IHaveChildren<FileEntry>
{
    /// <summary>
    /// Together with Parent and ParentId this forms a self-referencing tree; ObservableHashSet
    /// raises change notifications when entries are added or removed.
    /// </summary>
    public virtual ObservableHashSet<FileEntry> Children { get; set; } = [];
    public long? ParentId { get; set; } = null;
    
    public FileFormat Type { get; set; }
    public String? Partition { get; set; }
    public Int64 Size { get; set; }
    
    public String? Description { get; set; }
    
    public String? Name { get; set; }
    public String? Number { get; set; }
    
    public virtual FileEntry? Parent { get; set; }
    
    /// <summary>
    /// Only the name is constrained here: it is required and at most 100 characters long.
    /// </summary>
    public override void Configure(EntityTypeBuilder<FileEntry> builder)
    {
        builder.Property(e => e.Name).IsRequired().HasMaxLength(100);
    }
}
