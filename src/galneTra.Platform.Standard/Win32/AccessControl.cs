/*
 * Reports whether the current Windows identity is in the built-in Administrators role, disposing
 * the identity afterwards.
 */
using System.Security.Principal;

namespace galneTra.Platform.Standard.Win32;

public static class AccessControl
{
    public static bool IsRunAsAdmin()
    {
        using var me = WindowsIdentity.GetCurrent();
        var principal = new WindowsPrincipal(me);
        return principal.IsInRole(WindowsBuiltInRole.Administrator);
    }
}
