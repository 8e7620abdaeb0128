/*
 * Posts a newsletter subscription to the URL from the SDK settings, via the resilient base client,
 * with Language set from the current UI culture.
 */
using System.Globalization;
using System.Text.Json;

using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Portal.ViewModels.Definitions;
using galneTra.Communication.Standard;
using galneTra.Communication.Standard.ViewModels;

namespace galneTra.Portal.Sdk.Communication
{
    public class NewsletterClient : ResilientHttpClient, INewsletterClient
    {
        private readonly ISetting<SdkSetting> _portalSetting;        

        public NewsletterClient(HttpClient httpClient, JsonSerializerOptions jsonSerializerOptions, ISetting<SdkSetting> portalSetting)
            : base(httpClient, jsonSerializerOptions)
        {
            _portalSetting = portalSetting;
        }

        public Task Subscribe(NewsletterModel newsletter,
           CancellationToken cancellation = default)
        {
            // A null setting, Value or URL throws before any request is sent.
            var url = _portalSetting?.Value?.NewsLetterUrl ?? throw new ArgumentNullException(nameof(_portalSetting));
            // The with expression sends a copy and leaves the caller's model unchanged; a
            // two-letter culture name of "fr" gives "Fr", any other (e.g. "de") gives "Eng".
            return PostAsync(url, newsletter with
            {
                Language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.StartsWith("Fr", StringComparison.InvariantCultureIgnoreCase) ? "Fr" : "Eng"
            }, cancellation, "Subscribe");
        }
    }
}
