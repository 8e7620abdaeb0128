namespace galneTra.Academics.WPF;

/// <summary>
/// File-name helpers for the export dialogs.
/// </summary>
public static class FileHelper
{
    /// <summary>
    /// Replaces each run of characters a file name cannot hold with "_".
    /// </summary>
    public static string CleanFileName(string fileName) => string.Join("_", fileName.Split(Path.GetInvalidFileNameChars()));
}
