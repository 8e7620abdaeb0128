/*
 * Stores and reads a login in the Windows Credential Manager under the assembly title. The stored
 * password is treated as a JWT, and its expiry decides whether the login is still returned. Every
 * operation swallows errors: reads yield (null, null) and writes do nothing.
 */
namespace galneTra.Platform.Standard.Win32;

using galneTra.Platform.Standard.Helpers;
using Meziantou.Framework.Win32;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Threading.Tasks;

public static class WebCredentials
{
    public static (string Email, string Password) Get()
    {
        var creds = Get(AssemblyHelper.AssemblyTitle);
        try
        {
            // A missing entry or an empty password skips the token check, so the emptied entry
            // written by Delete is returned as read.
            if (creds == (null, null) || string.IsNullOrEmpty(creds.Password))
            {
                return creds;
            }

            JwtSecurityToken token;
            try
            {
                token = new(creds.Password);
            }
            catch (Exception)
            {
                return (null, null);
            }

            // A token expiring at or before the current UTC time yields (null, null).
            return token.ValidTo <= DateTime.UtcNow ? (null, null) : creds;
        }
        catch
        {
            return (null, null);
        }
    }

    public static (string Username, string Password) Get(string applicationName)
    {
        try
        {
            Credential creds = CredentialManager.ReadCredential(applicationName);
            return (creds?.UserName, creds?.Password);
        }
        catch
        {
            return (null, null);
        }
    }

    public static void Set(string email, string password)
    {
        Set(AssemblyHelper.AssemblyTitle, email, password);
    }
    
    /// <summary>
    /// Runs the write on the thread pool; as an async void method, it returns to the caller at the
    /// await and the caller cannot observe completion.
    /// </summary>
    public static async void Set(string appName, string email, string password)
    {
        await Task.Run(() =>
        {
            try
            {
                CredentialManager.WriteCredential(appName, email, password, CredentialPersistence.LocalMachine);
            }
            catch
            {
            }
        });
    }

    public static async void Delete()
    {
        await Task.Run(() =>
        {
            try
            {
                CredentialManager.WriteCredential(AssemblyHelper.AssemblyTitle, string.Empty, string.Empty, CredentialPersistence.LocalMachine);
            }
            catch
            {
            }
        });
    }
}
