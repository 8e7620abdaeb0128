/*
 * Contract each data migrator follows: Migrate runs its fix, observing the token.
 */
namespace galneTra.Data.Standard.Migrators;

public interface IDataMigrator
{
	Task Migrate(CancellationToken token);
}
