// Stand-in for the Infobip.Api.SDK package: sends e-mail by posting a multipart form to <base URL>/email/3/send
// with the API key, and parses the per-message statuses the gateway answers.
using System.Net.Http.Headers;
using System.Text.Json;
using Infobip.Api.SDK.Email.Models;

namespace Infobip.Api.SDK;

public class ApiClientConfiguration(string basePath, string apiKey)
{
    public string BasePath { get; } = basePath;
    public string ApiKey { get; } = apiKey;
}

public class InfobipApiClient(ApiClientConfiguration configuration)
{
    public EmailApiClient Email { get; } = new(configuration);
}

public class EmailApiClient(ApiClientConfiguration configuration)
{
    static readonly HttpClient Http = new();

    public async Task<SendEmailResponse> SendFullyFeaturedEmail(SendEmailRequest request, CancellationToken cancellationToken = default)
    {
        var form = new MultipartFormDataContent();
        foreach (var (name, value) in new[] { ("from", request.From), ("to", request.To), ("cc", request.Cc), ("subject", request.Subject), ("html", request.Html) })
            if (value is not null)
                form.Add(new StringContent(value), name);

        using var message = new HttpRequestMessage(HttpMethod.Post, configuration.BasePath.TrimEnd('/') + "/email/3/send") { Content = form };
        message.Headers.Authorization = new AuthenticationHeaderValue("App", configuration.ApiKey);
        using var response = await Http.SendAsync(message, cancellationToken);
        var body = await response.Content.ReadAsStringAsync(cancellationToken);
        if (!response.IsSuccessStatusCode)
            throw new HttpRequestException($"Infobip answered {(int)response.StatusCode}: {body}", null, response.StatusCode);
        return JsonSerializer.Deserialize<SendEmailResponse>(body, JsonSerializerOptions.Web);
    }
}
