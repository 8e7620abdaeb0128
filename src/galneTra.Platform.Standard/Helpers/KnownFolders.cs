/*
 * Resolves a shell known folder, identified by a fixed GUID, through SHGetKnownFolderPath and
 * exposes its path as a Uri. Each read of Downloads makes a new native call.
 */
using System.Runtime.InteropServices;

namespace galneTra.Platform.Standard.Helpers;

public static class KnownFolders
{
    private static readonly Guid _downloads = new("374DE290-123F-4565-9164-39C4925E467B");

    public static Uri Downloads
    {
        get
        {
            SHGetKnownFolderPath(_downloads, 0, IntPtr.Zero, out var path);
            return new Uri(path);
        }
    }

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern int SHGetKnownFolderPath(
        [MarshalAs(UnmanagedType.LPStruct)] Guid rfid,
        uint dwFlags,
        nint hToken,
        out string pszPath);
}
