/*
 * Provides file-system helpers: a recursive asynchronous directory copy, create and delete
 * wrappers that log failures to standard error instead of throwing, and resolution of data
 * directories from a DbLocation value. CopyToAsync walks the source tree, recreates each subfolder
 * under the target and streams every file through CopyFileAsync. All Directory overloads end in
 * the nullable two-argument form, which picks a root path and wraps any failure in an IOException.
 * Packaged-app detection calls GetCurrentPackageFullName from kernel32, and GetUwpInstallLocation
 * builds an install path from the package full name.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using galneTra.Platform.Standard.Models.Definition;

namespace galneTra.Platform.Standard.Helpers;

public static class FilesHelper
{
    private const bool _isDebug = false;

    /// <summary>
    /// The length is passed by ref so that one call can report the buffer size it needs and a
    /// second call can fill the StringBuilder, as GetPackageFullName does.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    private static extern int GetCurrentPackageFullName(ref uint packageFullNameLength, StringBuilder packageFullName);

    /// <summary>
    /// Returns false instead of throwing, so callers must check the result. Files copied before a
    /// failure stay in the target.
    /// </summary>
    public static async Task<bool> CopyToAsync(
        this DirectoryInfo source,
        DirectoryInfo target,
        string? relativePath = null,
        CancellationToken token = default)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(target);

        try
        {
            // A relative path nests the copy below the target: target C:\out with relativePath
            // "v2" copies into C:\out\v2.
            if (!string.IsNullOrEmpty(relativePath))
                target = new DirectoryInfo(Path.Combine(target.FullName, relativePath));

            if (!target.Exists) target.Create();

            // Copies the top-level files first. The loop below visits every subdirectory at any
            // depth and copies only that directory's own files, so each file is handled once.
            foreach (var file in source.EnumerateFiles())
                await CopyFileAsync(file.FullName, file.FullName.Replace(source.FullName, target.FullName), token);

            foreach (var dir in source.EnumerateDirectories("*", SearchOption.AllDirectories))
            {
                // Maps a source path to the target by replacing the source root text: source C:\a,
                // target D:\b and folder C:\a\x\y give D:\b\x\y.
                var relative = dir.FullName.Replace(source.FullName, target.FullName);
                System.IO.Directory.CreateDirectory(relative);

                foreach (var file in dir.EnumerateFiles())
                    await CopyFileAsync(file.FullName, file.FullName.Replace(source.FullName, target.FullName), token);
            }

            return true;
        }
        catch (Exception ex)
        {
            // Cancellation through the token also lands here, so a cancelled copy returns false
            // rather than throwing.
            await Console.Error.WriteLineAsync($"Error copying directory: {ex}");
            return false;
        }
    }

    /// <summary>
    /// Uses 81920-byte buffers with asynchronous I/O. FileMode.Create overwrites an existing
    /// destination, and FileShare.None keeps other openers out while it is written.
    /// </summary>
    private static async Task CopyFileAsync(
        string sourcePath,
        string destinationPath,
        CancellationToken ct = default)
    {
        CreateDirectoryIfNotExist(destinationPath);

        await using var sourceStream = new FileStream(sourcePath, FileMode.Open, FileAccess.Read, FileShare.Read, 81920, true);
        await using var destStream = new FileStream(destinationPath, FileMode.Create, FileAccess.Write, FileShare.None, 81920, true);

        await sourceStream.CopyToAsync(destStream, 81920, ct);
    }

    /// <summary>
    /// Swallows and logs every exception, so callers of the wrappers below never see a failure.
    /// </summary>
    private static void TryAction(Action action, string context)
    {
        try
        {
            action();
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine($"Error {context}: {ex}");
        }
    }

    /// <summary>
    /// With isFilePath true the path is treated as a file, and only its parent folder is created:
    /// C:\logs\app.txt creates C:\logs. Blank paths, or paths with no folder part, do nothing.
    /// </summary>
    public static void CreateDirectoryIfNotExist(string path, bool isFilePath = true)
    {
        if (string.IsNullOrWhiteSpace(path))
            return;
        if (isFilePath)
            path = Path.GetDirectoryName(path) ?? string.Empty;
        if (string.IsNullOrEmpty(path) || System.IO.Directory.Exists(path))
            return;

        TryAction(() => System.IO.Directory.CreateDirectory(path), "creating directory");
    }

    /// <summary>
    /// Same as above but uses the path itself as the folder, with no parent lookup.
    /// </summary>
    public static void CreateDirectory(string path)
    {
        if (string.IsNullOrWhiteSpace(path) || System.IO.Directory.Exists(path))
            return;

        TryAction(() => System.IO.Directory.CreateDirectory(path), "creating directory");
    }

    /// <summary>
    /// Deletes recursively, including contents. A missing or blank path is ignored.
    /// </summary>
    public static void DeleteDirectory(string path)
    {
        if (string.IsNullOrWhiteSpace(path) || !System.IO.Directory.Exists(path))
            return;

        TryAction(() => System.IO.Directory.Delete(path, true), "deleting directory");
    }

    public static void DeleteFile(string path)
    {
        if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
            return;

        TryAction(() => File.Delete(path), "deleting file");
    }

    /// <summary>
    /// The cast to DbLocation? selects the nullable overload, so this overload does not call
    /// itself.
    /// </summary>
    public static DirectoryInfo Directory(this DbLocation store, string session, string subDir)
    {
        return Directory((DbLocation?)store, session, subDir);
    }

    /// <summary>
    /// Only builds a DirectoryInfo and creates nothing on disk; use EnsureExist for that. An empty
    /// subDir returns the base folder unchanged.
    /// </summary>
    public static DirectoryInfo Directory(this DbLocation? store, string session, string subDir)
    {
        try
        {
            var directory = Directory(store, session);
            return string.IsNullOrEmpty(subDir) ? directory : new DirectoryInfo(Path.Combine(directory.FullName, subDir));
        }
        catch (Exception ex)
        {
            throw new IOException($"Failed to create directory for {store} with subDir '{subDir}'", ex);
        }
    }

    public static DirectoryInfo Directory(
        this DbLocation? store,
        string session,
        string subDir,
        string subDir2)
    {
        try
        {
            var directory = Directory(store, session);
            // subDir2 is used only when subDir is set: ("", "x") returns the base folder and
            // ignores "x".
            if (string.IsNullOrEmpty(subDir)) return directory;
            return string.IsNullOrEmpty(subDir2) ? new DirectoryInfo(Path.Combine(directory.FullName, subDir)) : new DirectoryInfo(Path.Combine(directory.FullName, subDir, subDir2));
        }
        catch (Exception ex)
        {
            throw new IOException($"Failed to create directory for {store} with subDir '{subDir}' and '{subDir2}'", ex);
        }
    }

    public static DirectoryInfo Directory(this DbLocation store, string session)
    {
        return Directory((DbLocation?)store, session);
    }

    public static DirectoryInfo Directory(this DbLocation? store, string session)
    {
        try
        {
            // A null store falls back to LocalData. The session argument matters only for the Temp
            // case.
            store ??= DbLocation.LocalData;
            // Keeps the last dot segment of the entry assembly name: "My.Tools.Server" gives
            // "Server". The result is empty when there is no entry assembly.
            var assemblyName = Assembly.GetEntryAssembly()?.GetName().Name?.Split('.').Last() ?? string.Empty;

            // InMemory and Temp both sit under the temp folder, with Temp adding "DbLocation" and
            // the session. AppData sits beside the application base. Every other value goes to
            // .data/<assembly> under the local application data folder.
            var rootPath = store switch
            {
                DbLocation.InMemory => Path.Combine(Path.GetTempPath(),
                    AssemblyHelper.AssemblyProduct, assemblyName),
                DbLocation.AppData =>
                    Path.Combine(AppContext.BaseDirectory, "App_Data"),
                DbLocation.Temp => Path.Combine(Path.GetTempPath(), AssemblyHelper.AssemblyProduct,
                    "DbLocation", session),
                _ => Path.Combine(Environment.GetFolderPath(
                        Environment.SpecialFolder.LocalApplicationData),
                    $@".data/{assemblyName}")
            };

            return new DirectoryInfo(rootPath);
        }
        catch (Exception ex)
        {
            throw new IOException($"Failed to create directory for {store}", ex);
        }
    }

    /// <summary>
    /// Lazy runs the native probe only once, on the first IsUwp call.
    /// </summary>
    private static readonly Lazy<bool> _isRunningAsUwp = new Lazy<bool>(IsRunningAsUwp);

    private static bool IsRunningAsUwp()
    {
        try
        {
            // Windows versions below 10 return false without calling into kernel32.
            if (Environment.OSVersion.Version.Major < 10) return false;
            uint length = 0;
            // Probes with a zero length and a null buffer. Only the result 122 counts as packaged;
            // any other result, including 0, counts as not packaged.
            var result = GetCurrentPackageFullName(ref length, null);
            if (result == 122)
                return true;
            return false;

        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex);
            return false;
        }
    }


    public static bool IsUwp() => _isRunningAsUwp.Value;

    private static string? GetPackageFullName()
    {
        try
        {
            // Calls the probe directly rather than using the cached IsUwp value, so each call
            // repeats the native check.
            if (!IsRunningAsUwp()) return null;
            uint length = 0;
            var result = GetCurrentPackageFullName(ref length, null);

            if (result != 122) return null;

            // The first call filled length with the required size. The checked cast throws for
            // sizes above int.MaxValue, and the catch below turns that into null.
            var sb = new StringBuilder(checked((int)length));
            result = GetCurrentPackageFullName(ref length, sb);

            // A result of 0 means the buffer was filled; any other result yields null.
            return result != 0 ? null : sb.ToString();
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex);
            return null;
        }
    }

    public static string? GetUwpAppDataDirectory()
    {
        return null;
    }

    public static string? GetUwpInstallLocation()
    {
        try
        {
            if (!IsUwp()) return null;

            var fullName = GetPackageFullName();
            if (string.IsNullOrEmpty(fullName)) return null;

            // Prefers the ProgramW6432 variable and falls back to the Program Files folder. This
            // gives paths such as C:\Program Files\WindowsApps\<full name>.
            var programFiles = Environment.GetEnvironmentVariable("ProgramW6432");
            if (string.IsNullOrEmpty(programFiles))
                programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

            return Path.Combine(programFiles, "WindowsApps", fullName);
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex);
            return null;
        }
    }

    /// <summary>
    /// Creates the folder on disk if needed and returns the same instance, so calls can be chained.
    /// </summary>
    public static DirectoryInfo EnsureExist(this DirectoryInfo dir)
    {
        if (!dir.Exists) dir.Create();
        return dir;
    }

    /// <summary>
    /// Creates only the file's parent folder, never the file itself, and does nothing when the file
    /// already exists.
    /// </summary>
    public static FileInfo EnsureDirectoryExist(this FileInfo file)
    {
        if (!file.Exists)
        {
            CreateDirectoryIfNotExist(file.FullName);
        }

        return file;
    }
}
