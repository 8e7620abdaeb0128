using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Http;

namespace galneTra.Security.Identity;

/// <summary>
/// Fetches Google's sign-in signing keys from the address Auth:Google:CertificatesUrl names instead of Google's own
/// (a stand-in on this machine); with no address, the validation keeps its default client.
/// </summary>
internal sealed class GoogleCertificates(Uri address) : HttpClientFactory
{
    public static Google.Apis.Http.IHttpClientFactory? Factory(string? address) =>
        string.IsNullOrEmpty(address) ? null : new GoogleCertificates(new Uri(address));

    protected override HttpMessageHandler CreateHandler(CreateHttpClientArgs args) => new Redirect(address, base.CreateHandler(args));

    sealed class Redirect(Uri address, HttpMessageHandler inner) : DelegatingHandler(inner)
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken token)
        {
            request.RequestUri = address;
            return base.SendAsync(request, token);
        }
    }
}
