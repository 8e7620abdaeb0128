/*
 * Defines the storage contract for reading, linking, describing, checking, saving and deleting
 * files addressed by a partition and a number, on top of the file provider interface; Save returns
 * the pair the other methods take back.
 */
namespace galneTra.Platform.Files;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.FileProviders;
using galneTra.Platform.Standard.Models.FileSystems;

public interface IFilesStorage : IFileProvider, IAsyncDisposable, IDisposable
{
    Task<Stream> Get (string partition, string number, CancellationToken cancellationToken);
    Task<Uri> Link (string partition, string number, CancellationToken cancellationToken);
    Task<IActionResult> File (FileEntry fileEntry, CancellationToken cancellationToken);
    Task<FileEntry> Info (string partition, string number);
    Task<bool> Exists (string partition, string number, CancellationToken cancellationToken);
    Task<(string Partition, string Number)> Save (Stream stream, string fileName, Platform.Standard.Models.Shared.Enums.FileFormat fileFormat, CancellationToken cancellationToken);
    Task<IActionResult> Delete (string partition, string number, CancellationToken cancellationToken);

    /// <summary>
    /// Splitting on every invalid file-name character and joining the pieces drops those
    /// characters; a null name gives an empty string, and "a/b.txt" becomes "ab.txt".
    /// </summary>
    string Normalize (string fileName)
        => String.Concat ((fileName ?? String.Empty).Split (Path.GetInvalidFileNameChars ()));
}
