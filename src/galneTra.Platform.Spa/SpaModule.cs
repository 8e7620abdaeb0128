/*
 * Serves the built single-page front end outside development and does nothing in development.
 * ConfigureServices registers the build folder that Configure then reads through three handlers in
 * a fixed order. Static files come first, with long caching for assets. Root requests from
 * crawlers and all index page requests get a language-specific index page. Everything left falls
 * through to the SPA default page.
 */
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.SpaServices.StaticFiles;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Net.Http.Headers;
using System.Linq;
using galneTra.Platform.Modulus;
using galneTra.Platform.Models.Settings;

namespace galneTra.Platform.Spa;

[AppModule(2, false)]
public class SpaModule : AppModule {
  public override void ConfigureServices(IServiceCollection services) {
    // Configure must skip in the same cases, because it resolves the provider registered here.
    if (SettingBase.IsDev) return;

    services.AddSpaStaticFiles(o => {
      o.RootPath = "ui/build";
    });
  }

  public void Configure(IApplicationBuilder app, Models.Settings.Settings settings) {
    if (SettingBase.IsDev) return;

    app.UseSpaStaticFiles(new StaticFileOptions {
      OnPrepareResponse = (response) => {
        var physicalPath = response.File.PhysicalPath;
        // Suffix matching is case-sensitive, so "app.CSS" gets no cache header.
        if (!SettingBase.IsDev && physicalPath != null &&
            (physicalPath.EndsWith(".css") ||
             physicalPath.EndsWith(".js") ||
             physicalPath.EndsWith(".gif") ||
             physicalPath.EndsWith(".jpg") ||
             physicalPath.EndsWith(".png") ||
             physicalPath.EndsWith(".svg"))) {
          var headers = response.Context.Response.GetTypedHeaders();
          headers.CacheControl = new CacheControlHeaderValue {
            Public = true, MaxAge = TimeSpan.FromDays(365)
          };
        }
      }
    });

    // && binds tighter than ||, so "/index.html" matches for any user agent, while "/" needs a
    // lowercase "bot" in it.
    app.MapWhen(context => context.Request.Path.Value == "/" && context.Request.Headers.UserAgent.Any(x => x.Contains("bot")) || context.Request.Path.Value == "/index.html", builder => {
      builder.Run(async context => {
        // Needs the culture feature set by earlier request localization. For example, "fr-CA"
        // gives "fr" and "de-DE" gives "en".
        var overrideLang = context.Request.HttpContext.Features.Get<IRequestCultureFeature>().RequestCulture.Culture.Name.StartsWith("fr") ? "fr" : "en";
        
        var fileInfo = context.RequestServices.GetService<ISpaStaticFileProvider>()?.FileProvider?.GetFileInfo("index." + overrideLang + ".html");
        if (fileInfo != null && fileInfo.Exists) {
          context.Response.ContentType = "text/html";
          await context.Response.SendFileAsync(fileInfo);
        } else {
          // The response ends here with an empty body and never reaches the SPA fallback.
          context.Response.StatusCode = 404;
        }
      });
    });

    // Must stay last, since it answers every request that is still unhandled.
    app.UseSpa(spa => {
      spa.Options.SourcePath = "ui";
    });
  }
}
