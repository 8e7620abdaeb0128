/*
 * Registers the admissions service for dependency injection, in a module that depends on the API
 * module.
 */
using galneTra.Academics.Models.Admissions;
using galneTra.Platform.API.Modules;
using galneTra.Platform.Standard.Modularity;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Academics.Admissions;

[AppModule(DependsOn = [typeof(ApiModule)])]
public class AdmissionsModule() : AppModule()
{
    /// <inheritdoc/>
    public override void ConfigureServices(IServiceCollection services)
    {
        // Scoped, so each request scope gets one shared service instance.
        services.AddScoped<AdmissionsService>();
    }
}
