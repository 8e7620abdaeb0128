/*
 * Fetches a named resource and optionally formats it in one call.
 */
namespace galneTra.Platform.Geo.Standard
{
    using System.Globalization;

    public static class Extensions
    {
        public static string GetInvariantString(this System.Resources.ResourceManager resourceManager, string name, params object[] args)
        {
            // Without arguments, formatting is skipped, so literal braces stay and a missing name
            // returns null.
            if (args == null || args.Length == 0)
            {
                return resourceManager.GetString(name, CultureInfo.InvariantCulture);
            }
            // Missing text becomes empty, so formatting returns empty instead of throwing.
            return string.Format(CultureInfo.InvariantCulture, resourceManager.GetString(name, CultureInfo.InvariantCulture) ?? string.Empty, args);
        }
    }
}
