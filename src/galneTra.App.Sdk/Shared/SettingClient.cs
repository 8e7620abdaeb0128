/*
 * Client for service-wide settings. It fetches the current settings, streams releases, triggers a
 * server reload, and exposes Live and Ready probes that return a boolean.
 */
using System.Text.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Shared;

namespace galneTra.App.Sdk.Shared;

public class SettingClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions)
 : ResilientHttpClient<SettingClient>(resilientHttpClient, jsonSerializerOptions)
{
    public Task<SettingsModel> Get() => Http.GetAsync<SettingsModel>("Get");
    /// <summary>
    /// Releases arrive as SearchModel items, streamed as the caller iterates.
    /// </summary>
    public IAsyncEnumerable<SearchModel> Releases() => Http.EnumerateAsync<SearchModel>("Releases");
    public Task Reload() => Http.PostAsync("Reload");
    public Task<bool> Live() => Http.GetAsync<bool>("Live", string.Empty);
    public Task<bool> Ready() => Http.GetAsync<bool>("Ready", string.Empty);
}
