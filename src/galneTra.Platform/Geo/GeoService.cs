using System.Globalization;
using System.Net.Http.Json;
using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models.Settings;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace galneTra.Platform.Geo;

/// <summary>
/// Where the caller is: the country and city of the request's IP address from IpStack when
/// ExternalServices:IpStackKey is set, else the country of the current culture with no city.
/// </summary>
public class GeoService(HttpClient httpClient, ExternalServicesSetting externalServicesSetting,
    IHttpContextAccessor httpContextAccessor, ILogger<GeoService> logger)
{
    public async Task<(Country? Country, string? City)> Country(CancellationToken token = default)
    {
        var ipAddress = httpContextAccessor.HttpContext?.Connection.RemoteIpAddress?.ToString();

        if (!string.IsNullOrEmpty(externalServicesSetting.IpStackKey) && !string.IsNullOrEmpty(ipAddress))
        {
            try
            {
                var location = await httpClient.GetFromJsonAsync<IpStackLocation>(
                    $"http://api.ipstack.com/{Uri.EscapeDataString(ipAddress)}?access_key={Uri.EscapeDataString(externalServicesSetting.IpStackKey)}", token);

                var country = Enum.GetValues<Country>().FirstOrDefault(e =>
                    string.Equals(e.Culture()?.Alpha2, location?.CountryCode, StringComparison.OrdinalIgnoreCase));

                if (country != default)
                    return (country, location?.City);
            }
            catch (Exception ex)
            {
                logger.LogWarning(ex, "IpStack lookup of {IpAddress} failed: {Message}", ipAddress, ex.Message);
            }
        }

        return (CultureInfo.CurrentCulture.GetCountry(), null);
    }

    /// <summary>
    /// Every country with its name in the current UI language.
    /// </summary>
    public IEnumerable<(string, Country)> Countries() =>
        Enum.GetValues<Country>()
            .Where(e => e != default(Country))
            .Select(e => (e.CountryName() ?? e.ToString(), e))
            .OrderBy(e => e.Item1);

    private record IpStackLocation
    {
        [JsonPropertyName("country_code")]
        public string? CountryCode { get; init; }

        [JsonPropertyName("city")]
        public string? City { get; init; }
    }
}
