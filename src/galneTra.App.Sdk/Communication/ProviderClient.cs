using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Communication.ServiceProviders;
using System.Net.Http.Json;
using System.Text.Json;

namespace galneTra.App.Sdk.Communication;

/// <summary>
/// Client for email service providers; the base class is typed only to the model, so any create or
/// update calls come from the base and not from here. The server names their controller "provider".
/// </summary>
public class ProviderClient(ResilientHttpClient resilientHttpClient,
    JsonSerializerOptions jsonSerializerOptions)
    : ResilientHttpClient<EmailServiceProviderModel>(resilientHttpClient, jsonSerializerOptions, "Provider")
{
    public IAsyncEnumerable<EmailServiceProviderModel> AllProviders(Id schoolId)
        => Http.To(schoolId).EnumerateAsync<EmailServiceProviderModel>($"{nameof(AllProviders)}");

    /// <summary>
    /// The route segment comes from nameof, so renaming this method changes the endpoint it calls.
    /// </summary>
    public Task SetDefaut(Id providerId) 
        => Http.To(providerId).PutAsync(nameof(SetDefaut));
}
