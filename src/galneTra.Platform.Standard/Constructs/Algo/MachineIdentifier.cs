/*
 * Derives a per-machine identifier. It joins platform-specific hardware strings with the entry
 * assembly's GuidAttribute value, hashes the result with MD5, and renders four 32-bit slices of
 * the 16-byte hash as four-character Base36 groups joined by dashes. The fingerprint is built
 * lazily on the first GetId call and reused for the rest of the process, while SessionId is a
 * separate random value drawn once per process. Each hardware probe swallows its own errors and
 * contributes an empty string, so the hash can still be computed when no hardware source is
 * readable.
 */
namespace galneTra.Platform.Standard.Constructs.Algo;

using galneTra.Platform.Standard.Constructs.Types;
using System.Diagnostics;
using System.Management;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.InteropServices;

public static class MachineIdentifier
{
    /// <summary>
    /// Lazy with its default thread safety runs MakeFingerprint at most once, even when GetId is
    /// called concurrently.
    /// </summary>
    private static readonly Lazy<string> _fingerprint = new(MakeFingerprint);
    /// <summary>
    /// First eight hex characters of a fresh GUID; it changes on every process start and is
    /// independent of the fingerprint.
    /// </summary>
    public static readonly string SessionId = Guid.NewGuid().ToString("N")[..8];
    public static string GetId() => _fingerprint.Value;

    private static string MakeFingerprint()
    {
        try
        {
            // A missing attribute or an unparseable value becomes Guid.Empty, so the hash input
            // always ends in a GUID string.
            var asmGuid = GetAssemblyGuid() ?? Guid.Empty;
            var hw = $"{CollectHardwareInfo()}{asmGuid}";
            var hash = ComputeHash(hw);

            string EncodePart(int offset)
            {
                // Offsets 0, 4, 8 and 12 cover the whole 16-byte MD5 digest, one unsigned 32-bit
                // value each.
                var val = BitConverter.ToUInt32(hash, offset);
                // Short encodings are left-padded with zeros and longer ones cut to their first
                // four characters, so every group is exactly four characters; a null Value yields
                // "0000".
                return (Base36.Encode((long)val).Value ?? string.Empty).PadLeft(4, '0')[..4];
            }

            var parts = new[]
            {
                    EncodePart(0), EncodePart(4),
                    EncodePart(8), EncodePart(12)
                };

            // Upper-casing makes the result the same whatever letter case the encoder emits.
            return string.Join("-", parts).ToUpperInvariant();
        }
        catch
        {
            // Under a debugger the failure is rethrown for inspection; otherwise callers get a
            // fixed identifier instead of an exception.
            if (System.Diagnostics.Debugger.IsAttached)
                throw;

            return "0000-0000-0000-0000";
        }
    }

    private static Guid? GetAssemblyGuid()
    {
        var attr = Assembly.GetEntryAssembly()
            ?.GetCustomAttribute(typeof(GuidAttribute))
            as GuidAttribute;

        return attr == null || !Guid.TryParse(attr.Value, out var g)
            ? null
            : g;
    }

    private static byte[] ComputeHash(string input)
    {
        var bytes = Encoding.UTF8.GetBytes(input);
        using var md5 = MD5.Create();
        var arr = md5.ComputeHash(bytes);

        return arr;
    }

    /// <summary>
    /// Picks one probe per OS; on any other platform the hardware part is empty and only the
    /// assembly GUID feeds the hash.
    /// </summary>
    private static string CollectHardwareInfo() =>
       RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? GetWindowsHardwareInfo() :
       RuntimeInformation.IsOSPlatform(OSPlatform.Linux) ? GetLinuxHardwareInfo() :
       RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? GetMacHardwareInfo() :
       string.Empty;

    // Windows – CPU + Board + BIOS
    private static string GetWindowsHardwareInfo() =>
        GetWmiProperty("Win32_Processor", "ProcessorId")
      + GetWmiProperty("Win32_BaseBoard", "SerialNumber")
      + GetWmiProperty("Win32_BIOS", "SerialNumber");

    /// <summary>
    /// Returns the property of the first instance WMI reports, or empty when there are no
    /// instances, the value is null or the query throws.
    /// </summary>
    private static string GetWmiProperty(string className, string propertyName)
    {
        try
        {
            using var cls = new ManagementClass(className);
            using var instances = cls.GetInstances();
            foreach (ManagementBaseObject obj in instances)
            {
                using (obj)
                {
                    return obj[propertyName]?.ToString() ?? string.Empty;
                }
            }
        }
        catch { }
        return string.Empty;
    }

    // Linux – CPU line + board serial + BIOS version
    private static string GetLinuxHardwareInfo()
    {
        // The full cpuinfo text is hashed, not a single line from it.
        var cpuInfo = SafeReadFile("/proc/cpuinfo");
        var serial = SafeRunCommand("/bin/bash", "-c \"cat /sys/class/dmi/id/board_serial 2>/dev/null\"");
        var bios = SafeRunCommand("/bin/bash", "-c \"cat /sys/class/dmi/id/bios_version 2>/dev/null\"");
        // Pipe separators keep the three fields apart in the hash input even when one of them is
        // empty.
        return $"{cpuInfo}|{serial}|{bios}";
    }

    // macOS – sysctl brand + IORegistry UUID
    private static string GetMacHardwareInfo()
    {
        var brand = SafeRunCommand("/bin/bash", "-c \"sysctl -n machdep.cpu.brand_string\"");
        var uuid = SafeRunCommand("/bin/bash", "-c \"ioreg -rd1 -c IOPlatformExpertDevice | grep IOPlatformUUID\"");
        return brand + "|" + uuid;
    }

    // ----------  tiny helpers  ----------
    private static string SafeReadFile(string path)
    {
        try { return File.ReadAllText(path); }
        catch { return string.Empty; }
    }

    /// <summary>
    /// Waits for the process to exit, then returns its trimmed standard output; a failed start or
    /// any exception yields an empty string.
    /// </summary>
    private static string SafeRunCommand(string fileName, string arguments)
    {
        try
        {
            var psi = new ProcessStartInfo
            {
                FileName = fileName,
                Arguments = arguments,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };
            using var p = Process.Start(psi);
            p?.WaitForExit();
            return p?.StandardOutput.ReadToEnd().Trim() ?? string.Empty;
        }
        catch { return string.Empty; }
    }
}
