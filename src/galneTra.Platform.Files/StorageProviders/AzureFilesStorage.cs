/*
 * Stores files as blobs in one Azure Blob Storage container and serves them through both the
 * storage contract and the file provider interface. Each blob name is rebuilt from a partition and
 * a number the same way on every lookup. Save uploads under a fresh number at the container root,
 * and Link hands out read-only signed URLs cached until they expire, which File turns into a
 * redirect. The clients are created in the constructor and cleared on disposal, so calls that use
 * them must come first.
 */
namespace galneTra.Platform.Files.StorageProviders;

using Azure.Storage;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Azure.Storage.Blobs.Specialized;
using Azure.Storage.Sas;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Primitives;
using Platform.Standard.Extensions;
using Platform.Standard.Models.Shared.Enums;
using Platform.Standard.Models.FileSystems;
using Platform.Standard.Constructs.API;
using Platform.Standard.Constructs.Types;
using Platform.Standard.Models.Settings;

public class AzureFilesStorage : BaseAPI, IFilesStorage
{
    private readonly AzureStorageSetting _azureSetting;
    private readonly IDistributedCache _cache;
    /// <summary>
    /// Kept because it signs the SAS tokens as well as authenticating the service client.
    /// </summary>
    private readonly StorageSharedKeyCredential _storageSharedKeyCredential;
    private BlobServiceClient? _blobServiceClient;
    private BlobContainerClient? _containerClient;
    public AzureFilesStorage (FilesSetting filesSetting, IDistributedCache cache, Factory factory) : base (factory)
    {
        _cache = cache;
        _azureSetting = filesSetting.Azure;
        
        // A missing account name, key or container name fails here at construction rather than on
        // first use.
        ArgumentNullException.ThrowIfNull (_azureSetting?.AccountName, nameof (_azureSetting.AccountName));
        ArgumentNullException.ThrowIfNull (_azureSetting?.AccountKey, nameof (_azureSetting.AccountKey));
        ArgumentNullException.ThrowIfNull (_azureSetting?.ContainerName, nameof (_azureSetting.ContainerName));
        
        _storageSharedKeyCredential = new StorageSharedKeyCredential (_azureSetting.AccountName, _azureSetting.AccountKey);
        _blobServiceClient = new BlobServiceClient (serviceUri: new Uri (uriString: $"https://{_azureSetting.AccountName}.blob.core.windows.net"), credential: _storageSharedKeyCredential);
        
        _containerClient = _blobServiceClient.GetBlobContainerClient (_azureSetting.ContainerName);
    }

    /// <summary>
    /// The lifetime comes from the setting or defaults to seven days, and the expiry is returned so
    /// the caller can align caching with it.
    /// </summary>
    public async Task<(Uri Uri, DateTimeOffset ExpiresOn)> GenerateSasToken (string partition, string number, CancellationToken cancellationToken)
    {
        var blobClient = _containerClient!.GetBlobClient (blobName: BlobName (partition, number));
        var expiresOn = DateTimeOffset.UtcNow.Add (_azureSetting.SasLifeTime ?? TimeSpan.FromDays (7));

        BlobSasBuilder sasBuilder = new BlobSasBuilder
        {
            BlobContainerName = _containerClient.Name,
            BlobName = blobClient.Name,
            Resource = "b",
            ExpiresOn = expiresOn,
            CacheControl = $"public, max-age={checked (expiresOn.ToUnixTimeSeconds () - DateTimeOffset.UtcNow.ToUnixTimeSeconds ())}"
        };

        sasBuilder.SetPermissions (BlobSasPermissions.Read);
        var sasToken = sasBuilder.ToSasQueryParameters (_storageSharedKeyCredential);
        var uriBuilder = new UriBuilder (blobClient.Uri)
        {
            Query = sasToken.ToString ()
        };

        return (uriBuilder.Uri, expiresOn);
    }

    /// <summary>
    /// An empty or null partition leaves the number as the whole name: ("", "abc") maps to "abc",
    /// ("docs", "abc") to "docs/abc".
    /// </summary>
    private static string BlobName (string partition, string number)
        => string.IsNullOrEmpty (partition) ? number : $"{partition}/{number}";

    public async Task<Stream> Get (string partition, string number, CancellationToken cancellationToken)
    {
        var blobClient = _containerClient!.GetBlobClient (blobName: BlobName (partition, number));
        return await blobClient.OpenReadAsync (position: 0, default, null, cancellationToken);
    }

    public async Task<Uri> Link (string partition, string number, CancellationToken cancellationToken)
    {
        // The key always contains the slash, so an empty partition gives "/abc" while the blob
        // name is "abc"; the key is only used within Link.
        var cacheKey = $"{partition}/{number}";
        var cachedUrl = await _cache.GetStringAsync (cacheKey, cancellationToken);
        if (cachedUrl.NotEmpty()) return new Uri (uriString: cachedUrl!);

        var (uri, expiresOn) = await GenerateSasToken (partition, number, cancellationToken);

        // Expiring the entry at the token's own expiry keeps a cached URL from outliving its
        // signature.
        await _cache.SetStringAsync (key: cacheKey, value: uri.ToString (), new DistributedCacheEntryOptions
        {
            AbsoluteExpiration = expiresOn
        }, cancellationToken);

        return uri;
    }
    
    public async Task <IActionResult> File (FileEntry fileEntry, CancellationToken cancellationToken)
    {
        // Redirects the client to the signed URL instead of streaming the content through this
        // process.
        var uri = await Link (fileEntry.Partition, fileEntry.Number, cancellationToken);
        return new RedirectResult (uri.AbsoluteUri);
    }

    public async Task <FileEntry> Info (string partition, string number)
    {
        var blobClient = _containerClient!.GetBlobClient (blobName: BlobName (partition, number));
        var properties = await blobClient.GetPropertiesAsync ();
        // Name is set to the number; the uploaded file name lives only in the blob's content
        // disposition header.
        return new FileEntry {Name = number, Partition = partition, Number = number, EditedOn = properties.Value.LastModified.UtcDateTime, Size = properties.Value.ContentLength };
    }
    
    public async Task<bool> Exists (string partition, string number, CancellationToken cancellationToken)
    {
        var blobClient = _containerClient!.GetBlobClient (blobName: BlobName (partition, number));
        return await blobClient.ExistsAsync (cancellationToken);
    }

    public async Task<(string Partition, string Number)> Save (Stream stream, string fileName, FileFormat fileFormat, CancellationToken cancellationToken)
    {
        // The "N" format gives 32 hex digits without hyphens, so each upload gets its own name.
        var number = Guid.NewGuid ().ToString ("N");
        var display = fileFormat.GetDisplay ();
        var blobClient = _containerClient!.GetBlobClient (blobName: number);
        var disposition = new Microsoft.Net.Http.Headers.ContentDispositionHeaderValue ("attachment");
        // SetHttpFileName encodes the original name into the header, so downloads through a signed
        // URL keep it.
        disposition.SetHttpFileName (fileName);
        
        await blobClient.UploadAsync (stream, new BlobUploadOptions
        {
            HttpHeaders = new BlobHttpHeaders
            {
                ContentType = display?.GroupName,
                ContentDisposition = disposition.ToString ()
            }
        }, cancellationToken);

        // The empty partition matches the root placement, which the other methods look up by the
        // number alone.
        return (string.Empty, number);
    }
    
    public async Task<IActionResult> Delete (string partition, string number, CancellationToken cancellationToken)
    {
        var blobClient = _containerClient!.GetBlobClient (blobName: BlobName (partition, number));
        // A missing blob is not an error, so Ok comes back whether or not anything was removed.
        await blobClient.DeleteIfExistsAsync (DeleteSnapshotsOption.None, null, cancellationToken);
        return Ok;
    }
    
    /// <summary>
    /// Lists blobs whose names start with subpath; the projection is lazy, so the service is called
    /// when the contents are enumerated.
    /// </summary>
    public IDirectoryContents GetDirectoryContents (string subpath)
    {
        var blobs = _containerClient!.GetBlobs (prefix: subpath);
        return new EnumerableDirectoryContents (blobs.Select (blob => new AzureBlobFileInfo (blobItem: blob, blobClient: _containerClient!.GetBlobClient (blob.Name))));
    }
    
    public IFileInfo GetFileInfo (string subpath)
    {
        // subpath is the blob name itself, so partitioned blobs are found as "partition/number"; a
        // missing blob yields NotFoundFileInfo instead of an exception.
        var blobClient = _containerClient!.GetBlobClient (subpath);
        return blobClient.Exists () ? new AzureBlobFileInfo (blobClient: blobClient, blobClient.GetProperties ()) : new NotFoundFileInfo (subpath);
    }
    
    public IChangeToken Watch (string filter)
        => throw new NotImplementedException ();
    
    /// <summary>
    /// After this, methods that dereference _containerClient fail.
    /// </summary>
    public async ValueTask DisposeAsync ()
    {
        _blobServiceClient = null;
        _containerClient = null;
    }

    /// <summary>
    /// Exceptions from the asynchronous disposal are caught and ignored.
    /// </summary>
    public async void Dispose ()
    {
        try
        {
            await DisposeAsync ();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Adapts a blob to IFileInfo from a listing item, a client, or both, or from a client with
    /// fetched properties; the constructor used decides which fields are null and which branch each
    /// property takes.
    /// </summary>
    internal class AzureBlobFileInfo : IFileInfo
    {
        private readonly BlobClient? _blobClient;
        private readonly BlobItem? _blobItem;
        private readonly BlobProperties? _properties;
        public AzureBlobFileInfo (BlobItem blobItem) => _blobItem = blobItem;
        public AzureBlobFileInfo (BlobItem blobItem, BlobClient blobClient) => (_blobItem, _blobClient) = (blobItem, blobClient);
        public AzureBlobFileInfo (BlobClient blobClient, BlobProperties properties) => (_blobClient, _properties) = (blobClient, properties);
        /// <summary>
        /// A listing item shows the blob existed when listed, so only entries without one ask the
        /// service.
        /// </summary>
        public bool Exists => _blobItem is null ? _blobClient!.Exists () : true;
        /// <summary>
        /// Fetched properties win over listing properties, and an unknown length reads as zero.
        /// </summary>
        public long Length => _properties?.ContentLength ?? _blobItem!.Properties.ContentLength ?? 0;
        public string? PhysicalPath => _blobClient?.Uri.ToString ();
        public string Name => _blobItem?.Name ?? _blobClient!.Name;
        public DateTimeOffset LastModified => (_properties?.LastModified ?? _blobItem!.Properties.LastModified ?? default).UtcDateTime;
        public bool IsDirectory => false;
        public Stream CreateReadStream () => _blobClient!.OpenRead ();
    }
    
    internal class EnumerableDirectoryContents : IDirectoryContents
    {
        private readonly IEnumerable<IFileInfo> _entries;
        public EnumerableDirectoryContents (IEnumerable<IFileInfo> entries) => _entries = entries;
        /// <summary>
        /// True when at least one entry exists, so a prefix with no matches reads as a missing
        /// directory.
        /// </summary>
        public bool Exists => _entries.Any ();
        public IEnumerator<IFileInfo> GetEnumerator () => _entries.GetEnumerator ();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator () => GetEnumerator ();
    }
}
