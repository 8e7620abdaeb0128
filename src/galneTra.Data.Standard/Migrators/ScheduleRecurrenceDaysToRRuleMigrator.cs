/*
 * Implements the migrator contract with a Migrate body that does no work.
 */
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;

namespace galneTra.Data.Standard.Migrators;

public class ScheduleRecurrenceDaysToRRuleMigrator(Factory factory) : BaseAPI(factory), IDataMigrator
{
	public async Task Migrate(CancellationToken token)
	{
	}
}
