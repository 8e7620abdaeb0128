/*
 * Builds and runs the web host, then turns the way it ends into the process outcome. A clean
 * shutdown returns 0, and a port that is already in use returns 409 after the error is printed.
 * Any other failure is printed, written to the Application event log when possible, and then
 * rethrown.
 */
using galneTra.Platform.API;
using galneTra.Security;
using ExceptionExtensions = galneTra.Platform.Standard.Extensions.ExceptionExtensions;

using System.Net.Sockets;
using Microsoft.AspNetCore;

using static System.Console;
using static System.DateTime;
using static System.Diagnostics.EventLog;
using static System.Environment;

namespace galneTra.App;

public class Program
{
    public static async Task<int> Main(string[] args)
    {
        try
        {
            await CreateHostBuilder(args).Build().RunAsync();
        }
        catch (Exception e) when (ExceptionExtensions.InnerMost(e) is SocketException { SocketErrorCode : SocketError.AddressAlreadyInUse })
        {
            // The filter unwraps to the innermost exception, so a bind failure nested inside host
            // startup exceptions still maps to 409.
            Error.WriteLine(e); return 409;
        }
        catch (Exception e)
        {
            Error.WriteLine(e);

            try
            {
                var message = $@"galneTra Application Fatal Error
                            Time (UTC): {UtcNow:yyyy-MM-dd HH:mm:ss.fff}
                            Process ID: {ProcessId}
                            Exception Type: {e.GetType().FullName}
                            Message: {e.Message}
                            Stack Trace:
                            {e.StackTrace}

                            Inner Exception: {e.InnerException?.ToString() ?? "None"}

                            Command Line Args: {string.Join(" ", args)}
                            Working Directory: {CurrentDirectory}
                            Machine Name: {MachineName}
                            OS Version: {OSVersion}
                            CLR Version: {System.Environment.Version}";

                // Writes with source Application and event id 1000. Any failure here, including on
                // platforms without an event log, is swallowed so that the rethrow below still
                // reports e.
                WriteEntry("Application", message, System.Diagnostics.EventLogEntryType.Error, 1000);
            }
            catch
            {
                // Ignore logging failures to preserve original exception context
            }

            throw;
        }
        return 0;
    }

    public static IHostBuilder CreateHostBuilder(string[] args) =>
        WebApp.New(args, default, ((_, app) =>
        {
            // Routing is added before security, so middleware after it can see the matched
            // endpoint.
            app.UseRouting().UseSecurity();
        }, null));
}
