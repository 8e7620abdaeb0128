namespace galneTra.App.Sdk.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using Academics.ViewModels;
using Platform.Standard.Constructs.Data;
using Platform.Standard.Http;
using Platform.Standard.Models.Identifier;
using Platform.ViewModels.Shared.Files;

/// <summary>
/// The base is given its own type instead of model and form types, so FileClient has no typed
/// create or update operations.
/// </summary>
public class FileClient : ResilientHttpClient<FileClient>
{
    public FileClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions)
        : base(resilientHttpClient, jsonSerializerOptions)
    {
    }

    /// <summary>
    /// The progress callback is wrapped in a Progress that may be null, so passing no callback is
    /// allowed. As with Progress in general, reports are posted through the synchronization context
    /// captured at construction.
    /// </summary>
    public Task<Id> Upload(Uri fileUri, Action<UploadProgress> progressAction = null, params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).With(new Progress<UploadProgress>(progress => progressAction?.Invoke(progress))).UploadAsync(fileUri, string.Empty);

    public Task<Id> Upload(Stream file, string fileName, Action<UploadProgress> progressAction = null, params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).With(new Progress<UploadProgress>(progress => progressAction?.Invoke(progress))).UploadAsync(file, fileName, string.Empty);

    /// <summary>
    /// This overload has no progress callback, so no Progress is attached to the request.
    /// </summary>
    public Task<Id> Upload(Stream file, string fileName, params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).UploadAsync(file, fileName, string.Empty);

    /// <summary>
    /// The same, with the one filter that says whose file it is.
    /// </summary>
    public Task<Id> Upload(Stream file, string fileName, Action<QueryFilter> media) => Upload(file, fileName, [media]);

    public Task<Id> Upload(Uri fileUri, Action<QueryFilter> fileMedia) => Upload(fileUri, null, fileMedia);

    /// <summary>
    /// Any failure, including a missing file, a network error or a denied request, is passed on to
    /// the caller, so callers can tell that from an empty file.
    /// </summary>
    public async Task<byte[]> Download(Id? fileId)
    {
        try
        {
            return await Http.DownloadAsync(fileId);
        }
        catch
        {
            throw;
        }
    }
    /// <summary>
    /// Puts the current bearer token into query parameter "a", so the built link works without
    /// headers. It holds only the token present on the client when this is called.
    /// </summary>
    public Uri Uri(Id? fileId)
        => Http.With(fileId, "id").WithQuery("a", HttpClient.DefaultRequestHeaders.Authorization?.Parameter).Uri;

    public IAsyncEnumerable<FileEntryModel> All(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<FileEntryModel>(nameof(this.All));


}
