/*
 * Loads key and value rows from the database into the configuration system. The source registers
 * the provider and the design-time data context in its own private service collection. Build
 * creates that container once and resolves the singleton provider from it, so the provider gets
 * its database factory and logger while the host is still being built. Disposing the source
 * disposes the container.
 */
using galneTra.Data.Standard.Contexts;
using galneTra.Data.Store;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Standard.Constructs;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace galneTra.Platform.AppSettings;

public class DbConfigurationProvider(
	IFactory<DbContext> dbFactory,
	ILogger<DbConfigurationProvider> logger
) : ConfigurationProvider
{
	/// <summary>
	/// The query runs before this method returns, so Data is replaced before the caller reads it.
	/// </summary>
	public override void Load()
	{
		try
		{
			using var db = dbFactory.New();
   
			// When the database cannot be reached, Data keeps its earlier contents and no
			// exception is raised.
			if (db.Database.CanConnect())
				Data = db.Set<ConfigItem>().ToDictionary(e => e.Key, e => e.Value, StringComparer.OrdinalIgnoreCase)!;
		}
		catch (Exception ex)
		{
			// Failures are logged and swallowed, so building the configuration continues.
			logger.LogError(ex, ex.Message);
		}
	}
}

public class DbConfigurationSource<TDb> : IConfigurationSource, IDisposable, IAsyncDisposable
where TDb : DataContext
{
	ServiceProvider? _serviceProvider;
	readonly ServiceCollection _services = new ();

	public DbConfigurationSource(IConfiguration configuration)
	{
		_services
		.AddSingleton<DbConfigurationProvider>()
		.AddDesignTime<TDb>(configuration);
	}

	public async ValueTask DisposeAsync() => await _serviceProvider.DisposeAsync();

	public IConfigurationProvider Build(IConfigurationBuilder e)
	{
		// Since we're in the build stage, we can't inject the appropriate
		// logger at the constructor of DbConfigurationProvider
		// We can only do this later.
		_serviceProvider ??= _services.BuildServiceProvider();
		return _serviceProvider.GetRequiredService<DbConfigurationProvider>();
	}

	public void Dispose() => DisposeAsync().AsTask().GetAwaiter().GetResult();
}
