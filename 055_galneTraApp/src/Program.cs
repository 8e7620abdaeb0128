/*
 * Reserves the HTTP namespace and a port map for port 80, then builds and runs the SchoolDb web
 * host until it shuts down. If startup fails because the address is already in use, the process
 * exits with a 409 status code instead of crashing.
 */
using System.Net.Sockets;

using galneTra.Data.Standard.Contexts;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;

using Microsoft.Extensions.Hosting;

namespace galneTra.App;

/// <summary>Main startup procedure for the process.</summary>
public class Program
{
    /// <summary>What to do.</summary>
    /// <param name="args">Extra arguments.</param>
    public static async Task<int> Main(string[] args)
    {
        try
        {
            // Both port preparations are awaited before the host is built, so they are complete
            // before the server binds.
            await NetworkHelper.ConfigureNamespaceReservation(80);
            await NetworkHelper.CreatePortMap(80);
            await CreateHostBuilder(args).Build().RunAsync();
        }
        catch (Exception ex) when (ex.InnerMost() is SocketException sex && sex.SocketErrorCode == SocketError.AddressAlreadyInUse)
        {
            //# Ignore; App is already running: Silently close this instance.
            Console.WriteLine(value: ex);

            // Only an innermost SocketException with AddressAlreadyInUse lands here; any other
            // exception escapes Main.
            return StatusCodes.Status409Conflict;
        }

        return 0;
    }

    /// <summary>Assigns web host functionalities to a host builder.</summary>
    /// <returns>
    /// Returns an instance of <see cref="IHostBuilder"/> which can in turn be used to run as a web-app
    /// service alongside any registered background services.
    /// </returns>
    public static IHostBuilder CreateHostBuilder(string[] args) => WebApp.New<SchoolDb>(args);
}
