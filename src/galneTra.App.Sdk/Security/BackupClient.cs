/*
 * Wraps the platform's backup actions as one call each, naming the action by a fixed string and
 * passing the backup's timestamp under the name "dateTime" wherever one stored backup is chosen.
 */
using galneTra.Platform.Standard.Http;
using galneTra.Platform.ViewModels.Security.Backups;
using System.Text.Json;

namespace galneTra.App.Sdk.Security
{
    public class BackupClient(ResilientHttpClient httpClient, JsonSerializerOptions jsonSerializerOptions) : ResilientHttpClient<BackupClient>(httpClient, jsonSerializerOptions)
    {
        public Task Create() => Http.PostAsync("Create");
        public IAsyncEnumerable<BackupModel> All() => Http.EnumerateAsync<BackupModel>("All");
        public Task Restore(DateTimeOffset dateTime) => Http.With(dateTime, "dateTime").PatchAsync("Restore");
        /// <summary>
        /// Unlike the timestamp overload, this Restore sends the local file at fileUri instead of
        /// naming a stored backup, and it returns the service's string reply.
        /// </summary>
        public async Task<string> Restore(Uri fileUri) => await Http.UploadAsync(fileUri, "Restore");
        public Task Download(DateTimeOffset dateTime, Uri fileUri) => Http.With(dateTime, "dateTime").DownloadTo(fileUri, "Download");
        public Task Delete(DateTimeOffset dateTime) => Http.With(dateTime, "dateTime").DeleteAsync("Delete");
    }
}
