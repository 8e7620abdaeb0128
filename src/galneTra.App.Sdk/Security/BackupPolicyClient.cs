/*
 * Client for backups. It creates a backup, lists backup policies, restores from a point in time or
 * from an uploaded file, downloads, and deletes. Point-in-time operations identify the backup by
 * the timestamp attached as a request parameter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Security.Backups;

namespace galneTra.App.Sdk.Security;

public class BackupPolicyClient(ResilientHttpClient httpClient, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
    :ResilientHttpClient<BackupPolicyClient>(httpClient, jsonSerializerOptions)
{
    public Task Create() => Http.PostAsync();
    public IAsyncEnumerable<BackupPolicyModel> All() => Http.EnumerateAsync<BackupPolicyModel>();
    public Task Restore(DateTimeOffset dateTime) => Http.With(dateTime).PatchAsync("Restore");
    /// <summary>
    /// Uploads the file at the given URI to the Restore action and returns the id from the server's
    /// response.
    /// </summary>
    public Task<Id> Restore(Uri fileUri) => Http.UploadAsync(fileUri, "Restore");
    /// <summary>
    /// The backup chosen by the timestamp is written to the given file URI.
    /// </summary>
    public Task Download(DateTimeOffset dateTime, Uri fileUri) => Http.With(dateTime).DownloadTo(fileUri, "Download");
    public Task Delete(DateTimeOffset dateTime) => Http.With(dateTime).DeleteAsync();
}
