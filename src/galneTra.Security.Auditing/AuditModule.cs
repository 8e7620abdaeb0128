/*
 * Registers AuditInterceptor as a transient SaveChangesInterceptor and AuditService as a scoped
 * service.
 */
using galneTra.Platform.Standard.Modularity;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Security.Auditing;

public class AuditModule : AppModule<AuditModule>
{  
    // Defaults
    public override void ConfigureServices(IServiceCollection services)
    {
        // interceptor
        services.AddTransient<SaveChangesInterceptor, AuditInterceptor>();

        // Service
        services.AddScoped<AuditService>();
    }
}
