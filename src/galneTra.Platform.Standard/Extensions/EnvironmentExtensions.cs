/*
 * Adds a check for whether the host runs under the "Testing" environment name.
 */
using Microsoft.Extensions.Hosting;

namespace galneTra.Platform.Standard.Extensions
{
	public static class EnvironmentExtensions
	{
		public static bool IsTesting(this IHostEnvironment hostEnvironment)
		{
			ArgumentNullException.ThrowIfNull(hostEnvironment);
			// IsEnvironment compares the name without regard to case.
			return hostEnvironment.IsEnvironment("Testing");
		}
	}
}
