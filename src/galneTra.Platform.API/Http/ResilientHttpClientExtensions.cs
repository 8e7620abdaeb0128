using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace galneTra.Platform.Standard.Http;

/// <summary>
/// What AddResilientHttpClient reports: OnHttpRequestException is called with each failed request's
/// exception before it reaches the caller.
/// </summary>
public class ResilientHttpClientSetting
{
    public Action<Exception>? OnHttpRequestException { get; set; }
}

public static class ResilientHttpClientExtensions
{
    /// <summary>
    /// Registers <see cref="ResilientHttpClient"/> as a typed HttpClient whose responses go through
    /// <see cref="HttpInterceptor"/> (failed statuses throw), with the registered JsonSerializerOptions.
    /// </summary>
    public static IServiceCollection AddResilientHttpClient(this IServiceCollection services, Action<ResilientHttpClientSetting> configure)
    {
        var setting = new ResilientHttpClientSetting();
        configure(setting);

        services.AddHttpClient<ResilientHttpClient>()
                .AddHttpMessageHandler(provider => new HttpInterceptor(
                    new Lazy<JsonSerializerOptions>(provider.GetRequiredService<JsonSerializerOptions>),
                    provider.GetService<ILogger<HttpInterceptor>>(),
                    onFailure: (_, _, _, exception) => setting.OnHttpRequestException?.Invoke(exception)));

        return services;
    }
}
