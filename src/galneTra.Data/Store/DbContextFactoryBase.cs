using galneTra.Data.Sqlite;
using galneTra.Data.SqlServer;
using galneTra.Data.Standard;
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Settings;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Data.Store;

/// <summary>
/// Design-time factory (the EF tools): builds TDb for the given store with the migrations of the given assembly.
/// </summary>
public abstract class DbContextFactoryBase<TDb>(DbLocation store, string? migrationAssemblyName) : IDesignTimeDbContextFactory<TDb>
    where TDb : DataContext
{
    public TDb CreateDbContext(string[] args)
    {
        var connectionStrings = new ConnectionStringsSetting { Store = store, MigrationAssemblyName = migrationAssemblyName };
        // OnModelCreating asks the Factory for DbOpsService (identity tables, entity configurations).
        var provider = new ServiceCollection().AddSingleton(connectionStrings).AddLogging().AddTransient<Factory>().AddTransient<DbOpsService>()
            .BuildServiceProvider();
        var options = new DbContextOptionsBuilder<TDb>();

        if (connectionStrings.IsSqLite)
            options.UseSqlite(provider);
        else
            options.UseSqlServer(connectionStrings);

        return ActivatorUtilities.CreateInstance<TDb>(provider, options.Options, new Factory(provider));
    }
}
