/*
 * Declares the application's main module, with dependencies on the data, communication and API
 * modules. It keeps the base service registrations and adds the finance, zone, newsletter and
 * server beacon services. Startup defers entirely to the base.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.DependencyInjection;
using galneTra.Academics;
using galneTra.Academics.Admissions;
using galneTra.Academics.Reporting;
using galneTra.Academics.Rules;
using galneTra.Communication;
using galneTra.Data;
using galneTra.Platform.API.Modules;
using galneTra.Platform.Standard.Modularity;

using galneTra.Academics.Finance;
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Network;
using galneTra.Platform;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Portal.Sdk;
using galneTra.Security.Auditing;
using galneTra.Security.DataProtection;

namespace galneTra.App.Modules;

[Display(Name = nameof(R.Academic), ResourceType = typeof(R))]
[AppModule(DependsOn = [typeof(DataModule), typeof(CommunicationModule), typeof(ApiModule)])]
public class MainModule : AppModule<MainModule>
{
    public override void ConfigureServices(IServiceCollection services)
    {
        base.ConfigureServices(services);
        // FinanceService gets a new instance on each resolution and ZoneService gets one per
        // scope. Requests for the newsletter client interface resolve to the portal
        // implementation.
        services.AddTransient<FinanceService>()
                .AddScoped<galneTra.Platform.Zones.ZoneService>()
                .AddTransient<galneTra.Communication.Standard.INewsletterClient, galneTra.Portal.ViewModels.Services.PortalNewsletterClient>();

        services.AddServerBeacon();
    }

    public override async Task StartAsync(CancellationToken token)
    {
        await base.StartAsync(token);
    }
}
