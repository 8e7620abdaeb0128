/*
 * Registers the file services and picks one storage backend at startup, then, in development only,
 * maps directory-listing endpoints. The storage factory runs once because the storage is a
 * singleton. It prefers Azure, then local disk, and otherwise returns a null storage. Configure
 * receives that same singleton, lists it under /files, and also lists the built UI folder under
 * /wwwroot when that folder exists.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Logging;

using System.IO;

using galneTra.Platform.Definition;
using galneTra.Platform.Files.StorageProviders;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Modularity;

namespace galneTra.Platform.Files;

public class FilesModule : AppModule
{
    public override void ConfigureServices(IServiceCollection services)
    {
        _ = services
            .AddScoped<IFilesService, FilesService>()
            .AddSingleton<IFilesStorage>(provider =>
            {
                var setting = provider
                    .GetRequiredService<FilesSetting>();

                // Azure is checked first, so when both backends are enabled the local settings are
                // ignored.
                if (setting.Azure.IsEnabled)
                    return new AzureFilesStorage(
                        setting,
                        provider.GetRequiredService<Microsoft.Extensions.Caching.Distributed.IDistributedCache>(),
                        provider.GetRequiredService<Factory>()
                    );
                else if (setting.Local.IsEnabled)
                    return new LocalFilesStorage(
                        new PhysicalFileProvider(
                            setting.Local.CreateDirectory(
                                provider.GetRequiredService<ConnectionStringsSetting>()
                            ).FullName
                        ),
                        provider.GetRequiredService<Factory>()
                    );

                // With neither backend enabled, the shared null instance is returned so that
                // IFilesStorage still resolves.
                return NullFilesStorage.Instance;
            });
    }

    public void Configure(IApplicationBuilder app, Standard.Models.Settings.Settings settings, IFilesStorage storage)
    {
        // Outside development nothing below runs, so no listings are mapped.
        if (!SettingBase.IsDev)
            return;

        app.UseDirectoryBrowser(new DirectoryBrowserOptions
        {
            FileProvider = storage,
            RequestPath = new("/files")
        });

        var directory = Path
            .Combine(
                Directory.GetCurrentDirectory(),
                "ui/dist"
            );

        // The path depends on the process working directory; a missing folder only skips this
        // mapping.
        if (!Directory.Exists(directory))
            return;

        app.UseDirectoryBrowser(new DirectoryBrowserOptions
        {
            FileProvider = new PhysicalFileProvider(directory),
            RequestPath = new("/wwwroot")
        });
    }
}
