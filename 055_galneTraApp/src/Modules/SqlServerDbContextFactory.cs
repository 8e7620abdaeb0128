using galneTra.Data.SqlServer;
using galneTra.Data.Store;

namespace galneTra.App.Modules;

/// <inheritdoc />
public class SqlServerDbContextFactory : DbContextFactoryBase<SqlServerDb>
{
    /// <inheritdoc />
    public SqlServerDbContextFactory() : base(file: null) {}
}
