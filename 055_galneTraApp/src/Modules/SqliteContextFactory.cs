using galneTra.Data.Sqlite;
using galneTra.Data.Store;

namespace galneTra.App.Modules;

/// <inheritdoc />
public class SqliteContextFactory : DbContextFactoryBase<SqliteDb>
{
    /// <inheritdoc />
    public SqliteContextFactory() : base(file: null) {}
}
