using galneTra.Platform.API.Modules;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Modularity;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Http;

namespace galneTra.Platform.Spa;

/// <summary>
/// SPA module that will serve the SPA application
/// </summary>
[AppModule(DependsOn = [typeof(ApiModule)])]
public abstract class SpaModuleBase : AppModule
{
    /// <summary>
    /// Skipped in development, so ISpaStaticFileProvider is not registered there; Configure also
    /// returns early, so nothing resolves it.
    /// </summary>
    public override void ConfigureServices(IServiceCollection services)
    {
        if (SettingBase.IsDev)
            return;

        // Required by `UseSpaStaticFiles` (below) to locate the prebuilt SPA bundle.
        // This configures only the SPA static-file provider -- NOT MVC. Using
        // `AddControllersWithViews()` here would pull in an entire MVC pipeline whose
        // routing then intercepts SPA routes like /fr and /en before the pre-rendered
        // language-index handling in Configure() below can serve them.
        // https://stackoverflow.com/a/51145531
        services.AddSpaStaticFiles(o => o.RootPath = "ui/dist");
    }

    public void Configure(IApplicationBuilder app, Settings settings)
    {
        if (SettingBase.IsDev)
            return;

        // IMPORTANT: Use standard static files for bot access to avoid any SPA routing interference
        app.UseSpaStaticFiles(new StaticFileOptions
        {
            OnPrepareResponse = response =>
            {
                // Set cache headers for static assets
                var path = response.File.PhysicalPath;
                // The IsDev check always passes here, because Configure has already returned in
                // development. The null check skips entries that have no physical file.
                if (!SettingBase.IsDev && path != null)
                {
                    // Only these suffixes get year-long public caching. The match is ordinal and
                    // case-sensitive, so ".PNG" is not cached. HTML, including the index pages,
                    // keeps default caching.
                    if (path.EndsWith(".css") || path.EndsWith(".js") || path.EndsWith(".gif") ||
                        path.EndsWith(".jpg") || path.EndsWith(".png") || path.EndsWith(".svg"))
                    {
                        response.Context.Response.GetTypedHeaders().CacheControl =
                            new Microsoft.Net.Http.Headers.CacheControlHeaderValue
                            {
                                Public = true,
                                MaxAge = TimeSpan.FromDays(365)
                            };
                    }
                }
            }
        });
        
        // SEO CRITICAL: Intercept all routes that serve the SPA (/, /index.html, /fr, /en, etc.)
        // and serve pre-rendered HTML to search engines/bots.
        // Use MapWhen instead of app.Use to avoid interfering with SPA routing.
        var routesToIntercept = new[] { "/", "/index.html", "/fr", "/en", "/fr/", "/en/" };
        
        // Bot/crawler user agents - comprehensive list for search engines, SEO tools, and social crawlers
        var botUserAgents = new[]
        {
            // Major Search Engines
            "Googlebot", "Google-InspectionTool", "AdsBot-Google", "Mediapartners-Google", "Google-Site-Verification",
            "Bingbot", "BingPreview", "msnbot",
            "Slurp", "Yahoo", "YahooSeeker",
            "DuckDuckBot", "DuckDuckGo-Favicons-Bot",
            "Baiduspider",
            "YandexBot", "YandexImages",
            "Sogou",
            "Exabot",
            
            // Social & Link Preview Crawlers
            "facebookexternalhit", "FacebookBot", "Twitterbot", "Twitter", 
            "LinkedInBot", "LinkedInCrawler",
            "WhatsApp",
            "TelegramBot",
            "Slackbot",
            "Discordbot",
            "Pinterest", "Pinterestbot",
            
            // SEO & Auditing Tools
            "Screaming Frog",
            "Semrush", "AhrefsSiteAudit", "AhrefsBot", 
            "MJ12bot",
            "DotBot",
            "SEOkicks",
            "SeznamBot",
            
            // Generic patterns
            "crawler", "spider", "bot",
            
            // Performance & Testing
            "Lighthouse", "PageSpeed",
            
            // W3C Validators
            "W3C_Validator", "W3C_CSS_Validator", "Validator.nu"
        };
        
        // Runs only when both tests pass: the path must equal one of routesToIntercept exactly, so
        // /FR and /fr/about never reach the pre-rendered branch. The check is case-sensitive,
        // while the user-agent match is case-insensitive.
        app.MapWhen(context =>
        {
            // Check if this is one of our SPA routes
            var path = context.Request.Path.Value;
            if (!routesToIntercept.Contains(path))
                return false;
            
            // Check if the user agent is a bot
            var userAgent = context.Request.Headers.UserAgent.ToString();
            // Substring match, case-insensitive. The generic "bot" entry already covers most named
            // bots, so the list mainly adds agents without "bot" in them, such as "Slurp",
            // "WhatsApp" or "Lighthouse". An empty User-Agent matches nothing and is served the
            // normal SPA.
            return botUserAgents.Any(pattern => userAgent.Contains(pattern, StringComparison.OrdinalIgnoreCase));
        }, builder =>
        {
            builder.Run(async context =>
            {
                var userAgent = context.Request.Headers.UserAgent.ToString();
                var path = context.Request.Path.Value;
                
                // Determine language from URL path or the request culture
                var languageCode = path switch
                {
                    "/fr" or "/fr/" => "fr",
                    "/en" or "/en/" => "en",
                    _ => context.Request.HttpContext.Features.Get<Microsoft.AspNetCore.Localization.IRequestCultureFeature>()?.RequestCulture?.Culture?.Name?.StartsWith("fr", StringComparison.OrdinalIgnoreCase) == true ? "fr" : "en"
                };
                
                // Directly serve the language-specific pre-rendered HTML file
                var spaStaticFileProvider = context.RequestServices.GetService<Microsoft.AspNetCore.SpaServices.StaticFiles.ISpaStaticFileProvider>();
                // Looks for index.fr.html or index.en.html under ui/dist. If the provider is not
                // registered, the null chain reaches the index.html fallback and then the 404
                // branch.
                var prerenderedFileInfo = spaStaticFileProvider?.FileProvider?.GetFileInfo($"index.{languageCode}.html");
                
                if (prerenderedFileInfo?.Exists == true)
                {
                    // Only the first 50 characters of the user agent are logged; shorter agents
                    // are logged in full.
                    Console.WriteLine($"[SEO] Serving pre-rendered HTML to bot: {userAgent.Substring(0, Math.Min(50, userAgent.Length))}... | Language: {languageCode}");
                    context.Response.ContentType = "text/html; charset=utf-8";
                    context.Response.Headers["X-Prerendered"] = "true";
                    context.Response.Headers["X-Prerendered-Language"] = languageCode;
                    // The headers and content type must be set before SendFileAsync starts the
                    // response body.
                    await context.Response.SendFileAsync(prerenderedFileInfo);
                }
                else
                {
                    // If language-specific file doesn't exist, fall back to index.html
                    var fallbackFileInfo = spaStaticFileProvider?.FileProvider?.GetFileInfo("index.html");
                    if (fallbackFileInfo?.Exists == true)
                    {
                        Console.WriteLine($"[SEO] WARNING: Pre-rendered file not found for {languageCode}, serving regular index.html to bot");
                        context.Response.ContentType = "text/html; charset=utf-8";
                        await context.Response.SendFileAsync(fallbackFileInfo);
                    }
                    else
                    {
                        Console.WriteLine($"[SEO] ERROR: No index file found for bot request (lang: {languageCode})");
                        // This branch ends the pipeline with no body. The request never reaches
                        // UseSpa, because MapWhen's branch does not rejoin the main pipeline.
                        context.Response.StatusCode = 404;
                    }
                }
            });
        });

        // Must stay last. It rewrites every request that is still unhandled to the SPA's
        // index.html, so any middleware registered after it would never run for those requests.
        app.UseSpa(spa =>
        {
            // To learn more about options for serving an Angular SPA from ASP.NET Core,
            // see https://go.microsoft.com/fwlink/?linkid=864501

            spa.Options.SourcePath = "ui";
        });
    }
}
