using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Standard.Models.Settings;

/// <summary>
/// Storage settings that accept either an explicit connection string or an account name and key.
/// </summary>
public record AzureStorageSetting : ICanBeEnabled
{
    /// <summary>
    /// Backing field for ConnectionString. It also caches the string the getter builds from the
    /// account name and key.
    /// </summary>
    private string? _connectionString;
    /// <summary>
    /// The Azure Storage Account name.
    /// </summary>
    public string? AccountName { get; set; }
    /// <summary>
    /// The Azure Storage Account key.
    /// </summary>
    public string? AccountKey { get; set; }

    /// <summary>
    /// The connection string for authenticating with the Azure Storage Account.
    /// </summary>
    /// <remarks>
    /// If the <see cref="_connectionString" /> field is empty, then the connection string will be built from the
    /// <see cref="AccountName"/> and <see cref="AccountKey"/> properties.
    /// </remarks>
    public string? ConnectionString
    {
        // The getter has side effects. The first read with name and key set stores the built
        // string, and later changes to AccountName or AccountKey are not reflected.
        get
        {
            // build the connection string if not set
            if (_connectionString.IsEmpty() && AccountName.NotEmpty() && AccountKey.NotEmpty())
            {
                // For example, account "demo" with key "k1" gives
                // "DefaultEndpointsProtocol=https;AccountName=demo;AccountKey=k1;EndpointSuffix=core.windows.net".
                // Only the public cloud endpoint suffix is used.
                _connectionString = $"DefaultEndpointsProtocol=https;AccountName={AccountName};AccountKey={AccountKey};EndpointSuffix=core.windows.net";
            }

            // This stays null or empty when neither a string was set nor both name and key are
            // present.
            return _connectionString;
        }
        // Setting null or empty lets the next read rebuild the string from name and key.
        set => _connectionString = value;
    }

    /// <summary>
    /// If the Container does not exist, then this name will be given to the new container.
    /// </summary>
    public string? ContainerName { get; set; }

    /// <summary>
    /// If the Blob does not exist, then this name will be given to the new blob.
    /// </summary>
    public string? BlobName { get; set; }

    /// <summary>
    /// Specifies the life-time of the SAS token and SAS connection string.
    /// </summary>
    public TimeSpan? SasLifeTime { get; set; }

    /// <summary>
    /// Name and key alone are not enough here, because ContainerName is also required. An
    /// explicitly set or previously built connection string enables storage without a container.
    /// </summary>
    public bool IsEnabled => (AccountName.NotEmpty() && AccountKey.NotEmpty() && ContainerName.NotEmpty())
        || _connectionString.NotEmpty();
}
