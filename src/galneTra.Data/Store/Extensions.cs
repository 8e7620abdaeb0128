using galneTra.Data.Sqlite;
using galneTra.Data.SqlServer;
using galneTra.Data.Standard;
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Settings;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Data.Store;

/// <summary>
/// Registers the data store: SQLite, or SQL Server when ConnectionStrings:Store is Server, for the context TDb.
/// </summary>
public static class Extensions
{
    public static IServiceCollection AddData<TDb>(this IServiceCollection services, ConnectionStringsSetting connectionStrings)
        where TDb : DataContext
    {
        if (connectionStrings.IsSqLite)
            services.AddSqlite(connectionStrings.Store);
        else
            services.AddSqlServer();

        // Transient: every caller (Repository, IFactory<DataContext>.New) owns and disposes its context; the
        // factory, repositories and DbOpsService are transient too, so they resolve from the root (module
        // Configure) as well as from a request scope.
        // The interceptors registered as SaveChangesInterceptor are added to every context.
        services.AddDbContext<TDb>((provider, options) =>
        {
            if (connectionStrings.IsSqLite)
                options.UseSqlite(provider);
            else
                options.UseSqlServer(connectionStrings);

            options.AddInterceptors(provider.GetServices<SaveChangesInterceptor>());

            // Navigations load on first use where a repository turns lazy loading on (WithLazyLoading); it stays
            // off by default (Repository sets LazyLoadingEnabled = false).
            options.UseLazyLoadingProxies(e => e.IgnoreNonVirtualNavigations());
        }, ServiceLifetime.Transient);

        return services
            .AddTransient<DataContext>(provider => provider.GetRequiredService<TDb>())
            .AddTransient<DbContext>(provider => provider.GetRequiredService<TDb>())
            .AddTransient<IFactory<DataContext>, Factory<DataContext>>()
            .AddTransient<Factory>()
            .AddTransient(typeof(IRepository<>), typeof(Repository<>))
            .AddTransient(typeof(Repository<>))
            .AddTransient<DbOpsService>();
    }
}
