using System.Diagnostics;
using galneTra.Platform.Standard.Models.Shared.Enums;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;

namespace galneTra.Academics.WPF;

/// <summary>
/// File-name helpers for the export dialogs, and the file picking and showing the desktop's document views use.
/// </summary>
public static class FileHelper
{
    private static readonly string[] DocumentExtensions =
        [".pdf", ".doc", ".docx", ".xls", ".xlsx", ".ppt", ".pptx", ".txt", ".md", ".jpg", ".jpeg", ".png", ".jfif", ".webp", ".tif", ".tiff", ".gif", ".svg", ".zip"];

    /// <summary>
    /// Replaces each run of characters a file name cannot hold with "_".
    /// </summary>
    public static string CleanFileName(string fileName) => string.Join("_", fileName.Split(Path.GetInvalidFileNameChars()));

    /// <summary>
    /// Asks for one or more files (documents by default, or those with the given extensions); empty when cancelled.
    /// </summary>
    public static Uri[] BrowseDocuments(string title, string? initialDirectory = null, string? filter = null, bool allowMany = false,
        string[]? extensions = null)
    {
        var patterns = string.Join(";", (extensions ?? DocumentExtensions).Select(e => "*" + e));
        var dialog = new OpenFileDialog
        {
            Title = title,
            InitialDirectory = initialDirectory ?? string.Empty,
            Filter = filter ?? $"{title}|{patterns}",
            Multiselect = allowMany
        };
        return dialog.ShowDialog() == true ? dialog.FileNames.Select(f => new Uri(f)).ToArray() : [];
    }

    /// <summary>
    /// Opens the file's folder in the file manager with the file selected.
    /// </summary>
    public static void OpenFolderWithFile(this Uri file)
        => Process.Start(new ProcessStartInfo("explorer.exe", $"/select,\"{file.LocalPath}\"") { UseShellExecute = true });

    /// <summary>
    /// Whether files of this format are images the views can show.
    /// </summary>
    public static bool CanDisplay(FileFormat format) => format is FileFormat.Jpg or FileFormat.Jpeg or FileFormat.Png or FileFormat.Jfif
        or FileFormat.Webp or FileFormat.Tif or FileFormat.Tiff or FileFormat.Gif;

    /// <summary>
    /// Whether the path names a document the views accept.
    /// </summary>
    public static bool IsDocumentFile(this string path) => DocumentExtensions.Contains(Path.GetExtension(path).ToLowerInvariant());
}
