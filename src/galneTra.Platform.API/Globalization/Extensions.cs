using System.Globalization;
using galneTra.Platform.Standard.Culture;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Platform.Geo.Culture;

/// <summary>
/// Localizes the API: validation messages from the resources of TLang, and the request culture taken from
/// the request (query, cookie, Accept-Language) among the supported languages, English first.
/// </summary>
public static class Extensions
{
    public static IMvcBuilder AddGlobalization<TLang>(this IMvcBuilder builder)
    {
        builder.Services.AddLocalization();

        return builder.AddDataAnnotationsLocalization(options =>
            options.DataAnnotationLocalizerProvider = (_, factory) => factory.Create(typeof(TLang)));
    }

    public static IApplicationBuilder UseGlobalization(this IApplicationBuilder app)
    {
        string[] cultures = [.. Enum.GetValues<SupportedLanguage>()
            .Select(language => CultureInfo.GetCultures(CultureTypes.NeutralCultures).First(e => e.EnglishName == language.ToString()).Name)];

        return app.UseRequestLocalization(options => options
            .SetDefaultCulture(cultures[0])
            .AddSupportedCultures(cultures)
            .AddSupportedUICultures(cultures));
    }
}
