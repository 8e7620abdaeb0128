using galneTra.Platform.Standard.Models.FileSystems;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// FolderId is settable but Folder is read-only, so the folder link is changed through the key.
/// </summary>
public interface IHaveFolder
{
    /// <summary>
    /// Foreign key to Fileentry
    /// </summary>
    long? FolderId { get; set; }

    /// <summary>
    /// Folder returns the FileEntry that archives the file.
    /// </summary>
    FileEntry? Folder { get; }
}
