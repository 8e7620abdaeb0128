/*
 * Base for a migration step: a subclass implements Migrate and records per-entity-kind counts in
 * _migrated. MigrateAsync runs it, returns those counts as pairs, and logs then rethrows any
 * failure.
 */
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Entities;
using Microsoft.Extensions.Logging;

namespace galneTra.Data.Standard;

public abstract class DataMigrator : BaseAPI
{
    protected readonly IFactory<DataContext> _dbFactory;

    public virtual int Priority { get; private set; } = 1;

    /// <summary>
    /// Filled by the subclass during Migrate and read by MigrateAsync only after Migrate completes.
    /// </summary>
    protected readonly Dictionary<EntityKind, int> _migrated = new();

    protected abstract Task Migrate(CancellationToken token);

    protected DataMigrator(Factory factory) : base(factory) => _dbFactory = factory.New<IFactory<DataContext>>();

    internal async Task<(EntityKind, int)[]> MigrateAsync(CancellationToken token)
    {
        try
        {
            await Migrate(token);

            return _migrated.Select(e => (e.Key, e.Value)).ToArray();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Migration failed");
            // A bare throw keeps the original stack trace for the caller.
            throw;
        }
    }
}
