namespace galneTra.Platform.Standard.Extensions;

/// <summary>
/// Detects hosting on Azure App Service through an environment variable that the platform sets.
/// </summary>
public static class AzureEnvironment
{
    /// <summary>
    /// Gets a value indicating whether the current application is running within an Azure environment.
    /// </summary>
    public static bool IsAzureEnvironment =>
        !Environment.GetEnvironmentVariable("WEBSITE_INSTANCE_ID").IsEmpty();
}
