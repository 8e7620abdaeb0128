/*
 * Persists per-user settings under HKEY_CURRENT_USER and registers the executable as a URL
 * protocol handler and as a startup entry. Every method catches exceptions and signals failure
 * through its return value or the default.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using Microsoft.Win32;
using System;
using System.IO;

namespace galneTra.Platform.Standard.Win32;

public static class WindowsRegistry
{
    /// <summary>
    /// Keys sit under SOFTWARE\&lt;title&gt;, suffixed by the branch unless it is main; branch dev
    /// gives SOFTWARE\&lt;title&gt;-dev.
    /// </summary>
    private static readonly string _subKey = "SOFTWARE\\" + AssemblyHelper.AssemblyTitle + (AssemblyHelper.BuildBranch == "main" ? string.Empty : $"-{AssemblyHelper.BuildBranch}");

    private static RegistryKey BaseRegistryKey => Registry.CurrentUser;

    public static string Read(string keyName, object defaultValue = null)
    {
        try
        {
            RegistryKey rk = BaseRegistryKey;
            using RegistryKey sk = rk.OpenSubKey(_subKey);
            // The default is returned when the key is missing or IsEmpty reports the value empty;
            // otherwise the value is read a second time and returned as a string.
            return sk == null ? defaultValue?.ToString() : (sk.GetValue(keyName)?.ToString()).IsEmpty() ? defaultValue?.ToString() : sk.GetValue(keyName)?.ToString();
        }
        catch
        {
            return defaultValue?.ToString();
        }
    }

    public static bool Write(string keyName, object value)
    {
        try
        {
            RegistryKey rk = BaseRegistryKey;
            using RegistryKey sk = rk.CreateSubKey(_subKey);
            if (value == null)
            {
                // A null value removes the entry, and deleting a name that does not exist throws,
                // which makes Write return false.
                sk?.DeleteValue(keyName);
            }
            else
            {
                sk?.SetValue(keyName, value);
            }
            return true;
        }
        catch
        {
            return false;
        }
    }

    public static bool RegisterProtocol(Uri processPath)
    {
        try
        {
            var isDev = string.Empty;
            RegistryKey baseKey = BaseRegistryKey;
            using RegistryKey protocolKey = baseKey.CreateSubKey(@"SOFTWARE\Classes\" + Lang.AppName + isDev);
            protocolKey?.SetValue(null, AssemblyHelper.AssemblyTitle);
            // An empty URL Protocol value marks this class key as a URL scheme handler, and the %1
            // in the command receives the launched URL.
            protocolKey?.SetValue("URL Protocol", "");

            using (RegistryKey iconKey = protocolKey?.CreateSubKey(@"DefaultIcon"))
            {
                iconKey?.SetValue(string.Empty, $"{processPath.LocalPath},1");
            }

            using (RegistryKey commandKey = protocolKey?.CreateSubKey(@"shell\open\command"))
            {
                commandKey?.SetValue(string.Empty, "\"" + processPath.LocalPath + "\" %1");
            }
            return true;
        }
        catch
        {
            return false;
        }
    }
    public static bool UnregisterProtocol()
    {
        try
        {
            RegistryKey baseKey = BaseRegistryKey;
            // DeleteSubKeyTree throws when the key is missing, so unregistering twice returns
            // false.
            baseKey.DeleteSubKeyTree(@"SOFTWARE\Classes\" + Lang.AppName);
            return true;
        }
        catch
        {
            return false;
        }
    }

    public static bool RunOnStartup(Uri processPath)
    {
        try
        {
            RegistryKey registryKey = BaseRegistryKey;
            using var key = registryKey.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            // The entry is named after the file name without its extension and passes a minimized
            // argument; if the Run key cannot be opened, nothing is written but true is returned.
            key?.SetValue(Path.GetFileNameWithoutExtension(processPath.LocalPath), $"\"{processPath.LocalPath}\" \"minimized\"");
            return true;
        }
        catch
        {
            return false;
        }
    }
}
